/*
 * Builds the Software descriptors for the melvetia OEM's DataSuite modules and its DatPass
 * product, for OEMInfo's lazily filled suites. Every getter creates a new Software object on each
 * read; nothing here is cached. melvetiaDataSuiteProducts gathers seven DataSuite modules and
 * passes each through CommonInitialization, which applies the shared firmware, website, validation
 * page, graphics and FTP settings. The DatPass list skips that step, so DatPass keeps only the
 * values set in its own initializer. In each getter CustomName is copied from FullName only after
 * the object initializer has run.
 */
namespace SysInfo
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Globalization;
	using System.Windows.Forms;

	using SoftwareSpace;

	using SysInfo.Dialogs;
	using SysInfo.Properties;

	using Cursors = System.Windows.Forms.Cursors;



	/// <summary>
	/// Holds only static members. The public product arrays are the entry points, and the
	/// per-module properties are private builders behind them.
	/// </summary>
	internal class melvetia
	{
		internal static readonly string melvetiaWebSite = "www.vendor.example";
		static readonly Icon melvetiaIcon = Resources.melvetiaIcon;
		static readonly Image melvetiaLogo = Resources.melvetiaLogo;
		static readonly Bitmap melvetiaBackground = Resources.melvetiaDataSuiteBackground;
		static readonly string OEM_VALIDATA_WEBPAGE_URL = "http://manage.vendor.example/validata/licenses.aspx";

		public static Software[] melvetiaDataSuiteProducts
		{
			get
			{
				Software[] dataSuite = new[]
				                       	{
				                       		melvetiaDataSuite, melvetiaDataSuiteDaqLink, melvetiaDataSuiteDataNet, melvetiaDataSuiteMicroLab, melvetiaDataSuiteMicroLite, melvetiaDataSuitePicoLite, melvetiaDataSuiteCFR
				                       	};

				// CommonInitialization runs after each object's own initializer, so its values
				// replace any FirmwareFileName, WebSite, Icon, Logo or Background that a module
				// set itself.
				foreach (var software in dataSuite)
					CommonInitialization(software);

				return dataSuite;
			}
		}

		/// <summary>
		/// Shared setup for every DataSuite module. The validation page URL and website are
		/// assigned before InitializeValidata is called, so keep that order if more settings are
		/// added that this call might read.
		/// </summary>
		static void CommonInitialization(Software software)
		{
			software.FirmwareFileName = "Firmware.zip";
			software.WebSite = melvetiaWebSite;
			software.OEMValidataWebPageURL = OEM_VALIDATA_WEBPAGE_URL;
			software.InitializeValidata();

			// Common graphic details
			software.Icon = melvetiaIcon;
			software.Logo = melvetiaLogo;
			software.Background = melvetiaBackground;

			// Set up a default FTP account for downloading new firmware
			software.SetFTPAccount("ftp.vendor.example", "download", "<FTP_PASSWORD>");
		}

		/// <summary>
		/// This list does not go through CommonInitialization. DatPass therefore gets no Icon,
		/// Background, validation page URL or FTP account from this class.
		/// </summary>
		public static Software[] melvetiaDatPassProducts
		{
			get { return new[] {melvetiaDatPass}; }
		}

		/// <summary>
		/// Base DataSuite entry. Its Module has empty Name and FullName and uses the MAIN code (0).
		/// It is the only entry that carries the help file, the welcome text and a default email
		/// account.
		/// </summary>
		static Software melvetiaDataSuite
		{
			get
			{
				Software fds = new Software
				               	{
				               		Description =
				               			{
				               				OEM = OEMInfo.melvetiaOEM,
				               				Product = OEMInfo.DataSuite,
				               				Module =
				               					{
				               						Name = string.Empty,
				               						FullName = string.Empty,
				               						DisplayName = Strings.GetString("m_base"),
				               						Code = OEMInfo.Products.MAIN.ToString(Strings.i_invariant),
				               					}
				               			},
				               		HelpName = Strings.GetString("m_base_shortname"),
				               		HelpFileContainer = new HelpFile(new Dictionary<CultureInfo, string>
				               		                                 	{
				               		                                 		{ Strings.EnglishCulture, "data_suite_enus.chm" }
				               		                                 	}),
				               		FirmwareFileName = "Firmware.zip",
				               		SandBoxModule = false,
				               		WebSite = melvetiaWebSite,
				               		WelcomeText =
				               			Strings.GetString("melvetia_base_welcome_used") + "{newLine}{newLine}" + Strings.GetString("melvetia_base_welcome_used_ext") +
				               			" {newLine}{newLine}" + Strings.GetString("terms") + " {newLine}{newLine}" + Strings.GetString("terms_ext"),
				               		ShowInRegistration = true,
				               		ValidationRequired = false,
				               		ActivatorModule = false,
				               		LoginImage = Resources.CFRValidata,
				               		LogoSizeMode = PictureBoxSizeMode.StretchImage,
				               		Image = Resources.HomeButton,
                                    SelectedImage = Resources.HomeButton,
				               		PDFBanner = Resources.melvetiaPDFBanner,
				               		BoomerangPDFBanner = Resources.melvetiaBoomerangPDFBanner,
				               		MissingUserGuideMessage = "und das ist die meldung ",
				               		CompanyDownloadLink = @"http://vendor.example/software_downloads/DataSuite_DSInstall.zip"
				               	};

				// This runs after the initializer so that FullName is read from the completed
				// object. CustomName holds the value FullName has at this moment.
				fds.Description.Module.CustomName = fds.FullName;

				// The welcome text above uses {newLine} tokens, while this appended line uses real
				// line breaks from Environment.NewLine, so the finished text mixes both forms.
				fds.WelcomeText += Environment.NewLine + Environment.NewLine + Strings.GetString("please_do_not_tamper");

				new SMTPSettings(OEMInfo.SubjectStrings, OEMInfo.BodyStrings);
				// Built with the OEM subject and body templates, so emails sent through this
				// account follow the layout set in OEMInfo. Port 465 with SSL means a TLS
				// connection from the start.
				SMTPSettings defaultEmailAccount = new SMTPSettings(OEMInfo.SubjectStrings, OEMInfo.BodyStrings)
				                                   	{
				                                   		Name = "melvetia",
				                                   		From = "no_reply@vendor.example",
				                                   		Username = "service-account@vendor.example",
				                                   		Password = "<SMTP_PASSWORD>",
				                                   		Server = "smtp.gmail.com",
				                                   		RequireAuthentication = true,
				                                   		SSL = true,
				                                   		Port = 465,
				                                   		TimeOut = 30
				                                   	};
				fds.DefaultEmailAccounts.Add(defaultEmailAccount);

				// Set after construction in this getter, while the other modules set it in their
				// initializer; the result is the same.
				fds.DisplayOEMHeader = true;

				return fds;
			}
		}

		/// <summary>
		/// DataNet and DaqLink are the only DataSuite modules here that are both
		/// validation-required and activator modules. Each carries its own OldSNPrefix: "161" for
		/// DataNet and "144" for DaqLink.
		/// </summary>
		static Software melvetiaDataSuiteDataNet
		{
			get
			{
				Software fds = new Software
				               	{
				               		Description =
				               			{
				               				OEM = OEMInfo.melvetiaOEM,
				               				Product = OEMInfo.DataSuite,
				               				Module =
				               					{
				               						Name = "m_datanet",
				               						FullName = "m_datanet",
				               						Code = OEMInfo.Products.DATANET.ToString(Strings.i_invariant),
				               					}
				               			},
				               		ValidationRequired = true, ActivatorModule = true, OldSNPrefix = "161",
				               		Image = Resources.DataNetImage,
                                    SelectedImage = Resources.DataNetImage,
				               		DisplayOEMHeader = true,
				               	};

				fds.Description.Module.CustomName = fds.FullName;

				return fds;
			}
		}

		static Software melvetiaDataSuiteDaqLink
		{
			get
			{
				Software fds = new Software
				               	{
				               		Description =
				               			{
				               				OEM = OEMInfo.melvetiaOEM,
				               				Product = OEMInfo.DataSuite,
				               				Module =
				               					{
				               						Name = "m_daqlink",
				               						FullName = "m_daqlink",
				               						Code = OEMInfo.Products.DAQLINK.ToString(Strings.i_invariant),
				               					}
				               			},
				               		ValidationRequired = true, ActivatorModule = true, OldSNPrefix = "144",
				               		Image = Resources.DaqLinkImage,
                                    SelectedImage = Resources.DaqLinkImage,
				               		DisplayOEMHeader = true
				               	};

				fds.Description.Module.CustomName = fds.FullName;

				return fds;
			}
		}

		/// <summary>
		/// The CFR module needs validation, a restart after validation and elevated permissions,
		/// and it can be suspended. It records "m_datanet" as OldModuleName and "162" as
		/// OldSNPrefix.
		/// </summary>
		static Software melvetiaDataSuiteCFR
		{
			get
			{
				Software fds = new Software
								{
									Description =
										{
											OEM = OEMInfo.melvetiaOEM,
											Product = OEMInfo.DataSuite,
											Module =
												{
													Name = "melvetia_cfr_module",
													FullName = "melvetia_cfr_module",
													Code = OEMInfo.Products.CFR.ToString(Strings.i_invariant),
												}
										},
									HelpFileContainer = null,
									ShowInRegistration = true,
									ValidationRequired = true,
									RequiresRestartOnValidation = true,
									RequiresElevatedPermissions = true,
									ActivatorModule = false,
									OldSNPrefix = "162",
									OldModuleName = "m_datanet",
									Suspendable = true,
									Image = Resources.CFRValidata,
                                    SelectedImage = Resources.CFRValidata,
									DisplayOEMHeader = true
								};

				fds.Description.Module.CustomName = fds.FullName;

				// The lambda holds on to this fds instance, so TrialStarted is read when
				// validation is about to begin, not when the object is built.
				fds.BeforeStartingValidationProcessHandler = parent =>
				{
					// Before a trial has started, the check dialog decides whether validation may
					// go on. Once a trial is running, the dialog is skipped and validation always
					// proceeds.
					if (fds.TrialStarted == false)
						return OEMInfo.DoBeforeStartingCFR(parent);

					return true;
				};

				return fds;
			}
		}

		/// <summary>
		/// Uses the COOLTRAK code (0xA2). Unlike CFR, this module needs neither a restart nor
		/// elevated permissions after validation.
		/// </summary>
		static Software melvetiaDataSuiteCoolTrak
		{
			get
			{
				Software fds = new Software
				               	{
				               		Description =
				               			{
				               				OEM = OEMInfo.melvetiaOEM,
				               				Product = OEMInfo.DataSuite,
				               				Module =
				               					{
				               						Name = "m_cooltrak",
				               						FullName = "m_cooltrak",
				               						Code = OEMInfo.Products.COOLTRAK.ToString(Strings.i_invariant),
				               					}
				               			},
				               		HelpFileContainer = null,
				               		ShowInRegistration = true,
				               		ValidationRequired = true,
				               		RequiresRestartOnValidation = false,
									RequiresElevatedPermissions = false,
				               		ActivatorModule = false,
				               		Image = Resources.CoolTrak,
									SelectedImage = Resources.CoolTrak,
				               		DisplayOEMHeader = true
				               	};

				fds.Description.Module.CustomName = fds.FullName;

				return fds;
			}
		}

		/// <summary>
		/// Sets SelectedImage to null, while the other modules reuse their Image for the selected
		/// state.
		/// </summary>
		static Software melvetiaDataSuiteModBus
		{
			get
			{
				Software fds = new Software
				               	{
				               		Description =
				               			{
				               				OEM = OEMInfo.melvetiaOEM,
				               				Product = OEMInfo.DataSuite,
				               				Module =
				               					{
				               						Name = "m_modbus",
				               						FullName = "m_modbus",
				               						Code = OEMInfo.Products.MODBUS.ToString(Strings.i_invariant),
				               					}
				               			},
				               		HelpFileContainer = null,
				               		ShowInRegistration = true,
				               		ValidationRequired = true,
				               		ActivatorModule = false,
				               		Image = Resources.ModBus,
				               		SelectedImage = null,
				               		DisplayOEMHeader = true
				               	};

				fds.Description.Module.CustomName = fds.FullName;

				return fds;
			}
		}

		/// <summary>
		/// The MicroLab module is keyed by the MICROLOGPRO2 code (0x30), which matches
		/// OEMInfo.MICROLOGPRO2_CODE.
		/// </summary>
		static Software melvetiaDataSuiteMicroLab
		{
			get
			{
				Software fds = new Software
				               	{
				               		Description =
				               			{
				               				OEM = OEMInfo.melvetiaOEM,
				               				Product = OEMInfo.DataSuite,
				               				Module =
				               					{
				               						Name = "m_microlog",
				               						FullName = "m_microlog",
				               						Code = OEMInfo.Products.MICROLOGPRO2.ToString(Strings.i_invariant),
				               					}
				               			},
				               		WelcomeText = Strings.GetString("melvetia_microlab_welcome_used"),
				               		ShowInRegistration = true, ValidationRequired = false, ActivatorModule = false,
				               		Image = Resources.MicroLogImage,
                                    SelectedImage = Resources.MicroLogImage,
				               		DisplayOEMHeader = true
				               	};

				fds.Description.Module.CustomName = fds.FullName;

				return fds;
			}
		}

		/// <summary>
		/// FirmwareFileName and WebSite set here are the same values CommonInitialization writes
		/// again afterwards.
		/// </summary>
		static Software melvetiaDataSuiteMicroLite
		{
			get
			{
				Software fds = new Software
				               	{
				               		Description =
				               			{
				               				OEM = OEMInfo.melvetiaOEM,
				               				Product = OEMInfo.DataSuite,
				               				Module =
				               					{
				               						Name = "m_microlite",
				               						FullName = "m_microlite",
				               						Code = OEMInfo.Products.MICROLITE.ToString(Strings.i_invariant),
				               					}
				               			},
				               		FirmwareFileName = "Firmware.zip",
				               		WebSite = melvetiaWebSite,
				               		WelcomeText = Strings.GetString("melvetia_microlite_welcome_used"),
				               		ShowInRegistration = true, ValidationRequired = false, ActivatorModule = false,
				               		Image = Resources.MicroLiteImage,
                                    SelectedImage = Resources.MicroLiteImage,
				               		DisplayOEMHeader = true
				               	};

				fds.Description.Module.CustomName = fds.FullName;

				return fds;
			}
		}

		/// <summary>
		/// Keyed by the PICOLITE code (0x50), which matches OEMInfo.PICOLITE_CODE. No validation is
		/// needed, like MicroLab and MicroLite.
		/// </summary>
		static Software melvetiaDataSuitePicoLite
		{
			get
			{
				Software fds = new Software
				               	{
				               		Description =
				               			{
				               				OEM = OEMInfo.melvetiaOEM,
				               				Product = OEMInfo.DataSuite,
				               				Module =
				               					{
				               						Name = "m_picolite",
				               						FullName = "m_picolite",
				               						Code = OEMInfo.Products.PICOLITE.ToString(Strings.i_invariant),
				               					}
				               			},
				               		FirmwareFileName = "Firmware.zip",
				               		WebSite = melvetiaWebSite,
				               		WelcomeText = Strings.GetString("melvetia_picolite_welcome_used"),
				               		ShowInRegistration = true, ValidationRequired = false, ActivatorModule = false,
				               		Image = Resources.PicoLite,
                                    SelectedImage = Resources.PicoLite,
				               		DisplayOEMHeader = true
				               	};

				fds.Description.Module.CustomName = fds.FullName;

				return fds;
			}
		}

		/// <summary>
		/// DatPass runs as a sandbox module with an empty firmware file name and empty welcome
		/// text. Because it skips CommonInitialization, the Logo and WebSite set here are the only
		/// graphics and site it receives from this class.
		/// </summary>
		static Software melvetiaDatPass
		{
			get
			{
				Software fds = new Software
				               	{
				               		Description =
				               			{
				               				OEM = OEMInfo.melvetiaOEM,
				               				Product = OEMInfo.DatPass,
				               				Module =
				               					{
				               						Name = string.Empty,
				               						FullName = string.Empty,
				               						DisplayName = "DatPass",
				               						Code = OEMInfo.Products.DATPASS.ToString(Strings.i_invariant),
				               					}
				               			},
				               		HelpFileContainer = new HelpFile(new Dictionary<CultureInfo, string>
				               		                                 	{{Strings.EnglishCulture, "datpass_enus.chm"}}),
				               		FirmwareFileName = string.Empty,
				               		SandBoxModule = true,
				               		Logo = melvetiaLogo,
				               		WebSite = melvetiaWebSite,
				               		WelcomeText = string.Empty,
				               		ShowInRegistration = true,
				               		ValidationRequired = true,
				               		ActivatorModule = true,
									LoginImage = Resources.DatPassValidata,
									Image = Resources.DatPassValidata,
                                    SelectedImage = Resources.DatPassValidata,
				               		DisplayOEMHeader = true
				               	};

				// CustomName is copied here as well, so DatPass follows the same naming rule as
				// the DataSuite modules.
				fds.Description.Module.CustomName = fds.FullName;

				return fds;
			}
		}
	}
}
