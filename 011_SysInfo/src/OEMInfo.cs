/*
 * Declares the shared catalogue for the OEM builds: item descriptions for each OEM and product,
 * suites that pair an OEM with a product, product codes, and the subject and body templates for
 * validation-request emails. Each suite starts empty and is filled on first access through its
 * property, from the product arrays built by the per-OEM classes such as melvetia. Those classes
 * read the descriptions, codes and templates back from here. DoBeforeStartingCFR is the gate that
 * the CFR module's validation handler calls before it starts.
 */
using System;
using System.Windows.Forms;

using SoftwareSpace;

using SysInfo.Dialogs;
using SysInfo.Properties;

using Cursors = System.Windows.Forms.Cursors;



namespace SysInfo
{
	internal static class OEMInfo
	{
		internal const string DataSuiteName = "DataSuite";
		internal const string DatPassName = "DatPass";

		/// <summary>
		/// Each description is built from three strings. DataSuite is the only one whose first
		/// argument ("DataSuite64") differs from the other two.
		/// </summary>
		internal static readonly ItemDescription
			DataSuite = new ItemDescription("DataSuite64", "DataSuite", "DataSuite"),
			DatPass = new ItemDescription("DatPass", "DatPass", "DatPass"),
			melvetiaOEM = new ItemDescription("melvetia", "melvetia", "melvetia"),
			PeldenorOEM = new ItemDescription("Peldenor", "Peldenor", "Peldenor"),
			FendatiaOEM = new ItemDescription("Fendatia", "Fendatia", "Fendatia"),
			AESOEM = new ItemDescription("AES", "AES", "AES"),
			COOLTRAK = new ItemDescription("CoolTrak", "CoolTrak", "CoolTrak"),
			MODBUS = new ItemDescription("ModBus", "ModBus", "ModBus");

		/// <summary>
		/// These static suites start empty and are filled lazily by the matching properties below,
		/// so code should read them through those properties rather than through the underscore
		/// fields.
		/// </summary>
		internal static readonly SoftwareSuite
			_melvetiaDataSuiteSuite = new SoftwareSuite(melvetiaOEM, DataSuite),
			_melvetiaDatPassSuite = new SoftwareSuite(melvetiaOEM, DatPass),
			_PeldenorDataSuiteSuite = new SoftwareSuite(PeldenorOEM, DataSuite),
			_FendatiaDataSuiteSuite = new SoftwareSuite(FendatiaOEM, DataSuite),
			_AESDataSuiteSuite = new SoftwareSuite(AESOEM, DataSuite);

		/// <summary>
		/// Email templates with positional placeholders and a {newLine} token, filled in elsewhere.
		/// The labels suggest that in the body {0} is the customer, {1} the module, {2} the serial,
		/// {3} the site and {4} the date; the subject uses {0} {1} and {4}. The empty strings keep
		/// each array at a fixed length, three and five entries.
		/// </summary>
		internal static readonly String[] 
			SubjectStrings = new[] {DataSuite.Name + Strings.GetString("assembly_string") + "{0} {1}" + Strings.GetString("validation_request") + "{newLine}", "", "{4}"},
			BodyStrings = new[]
			              	{
			              		Strings.GetString("customer_name") + "{0}{newLine}" + DataSuite.Name + "{newLine}" + Strings.GetString("module_string") + "{1}{newLine}" + Strings.GetString("serial_string") + "{2}{newLine}",
			              		"",
			              		"{newLine}{newLine}" + Strings.GetString("site_string") + "{3}",
			              		"",
			              		"{newLine}" + Strings.GetString("date_string") + "{4}"
			              	};

		/// <summary>
		/// Fills the suite on the first read only, when it is still empty (Count &lt; 1). Later
		/// reads return the same filled object, so the product array, which builds new Software
		/// instances, is not added twice.
		/// </summary>
		internal static SoftwareSuite melvetiaDataSuiteSuite
		{
			get
			{
				if (_melvetiaDataSuiteSuite.Count < 1)
					_melvetiaDataSuiteSuite.AddRange(melvetia.melvetiaDataSuiteProducts);

				return _melvetiaDataSuiteSuite;
			}
		}

		internal static SoftwareSuite FendatiaDataSuiteSuite
		{
			get
			{
				if (_FendatiaDataSuiteSuite.Count < 1)
					_FendatiaDataSuiteSuite.AddRange(Fendatia.FendatiaProducts);

				return _FendatiaDataSuiteSuite;
			}
		}

		internal static SoftwareSuite PeldenorDataSuiteSuite
		{
			get
			{
				if (_PeldenorDataSuiteSuite.Count < 1)
					_PeldenorDataSuiteSuite.AddRange(Peldenor.PeldenorProducts);

				return _PeldenorDataSuiteSuite;
			}
		}

		internal static SoftwareSuite AESDataSuiteSuite
		{
			get
			{
				if (_AESDataSuiteSuite.Count < 1)
					_AESDataSuiteSuite.AddRange(AES.AESProducts);

				return _AESDataSuiteSuite;
			}
		}

		internal static SoftwareSuite melvetiaDatPassSuite
		{
			get
			{
				if (_melvetiaDatPassSuite.Count < 1)
					_melvetiaDatPassSuite.AddRange(melvetia.melvetiaDatPassProducts);

				return _melvetiaDatPassSuite;
			}
		}

		/// <summary>
		/// Module codes stored in one byte. The trailing names are aliases that share a value, so
		/// PicoLite equals PICOLITE (0x50) and Prod_DatPass equals CFR (0xA0).
		/// </summary>
		public enum Products : byte
		{
			MAIN = 0, DATPASS = 1, DAQLINK = 32, DATANET = 0x10, CFR = 0xA0, MODBUS = 0xA1, COOLTRAK = 0xA2, MICROLITE = 0x40, MICROLOGPRO2 = 0x30, PICOLITE = 0x50,
			MelvetiaDataNet = MAIN, CoolTrak = COOLTRAK, PicoLite = PICOLITE, Prod_DatPassSuite = DATPASS, Prod_DatPass = CFR
		}

		/// <summary>
		/// These use the same formatting as the Code assigned to each module in melvetia, so
		/// comparing them against a module's Code matches the right device family.
		/// </summary>
		internal static readonly string
			PICOLITE_CODE = Products.PICOLITE.ToString(Strings.i_invariant),
			MICROLOGPRO2_CODE = Products.MICROLOGPRO2.ToString(Strings.i_invariant),
			MICROLITE_CODE = Products.MICROLITE.ToString(Strings.i_invariant);

		/// <summary>
		/// Shows the CFR check dialog modally, centred over parent. It returns true only when the
		/// dialog closes with OK; any other result, such as Cancel or closing the window, returns
		/// false and stops the caller.
		/// </summary>
		internal static bool DoBeforeStartingCFR(Form parent)
		{
			DialogResult dr = new CFRCheckDlg() {StartPosition = FormStartPosition.CenterParent}.ShowDialog(parent);

			if (dr == DialogResult.OK)
				return true;

			return false;
		}
	}
}
