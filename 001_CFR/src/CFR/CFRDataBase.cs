/*
 * Opens and maintains an ODBC connection to an Access database file that holds users, user groups
 * and an audit trail, logs users in against it, and records audited actions as AuditTrail rows.
 * The constructor loads the shared settings and registers itself in CFRSettingsFile. Initialize
 * then opens the file, creating it from an embedded SQL schema or asking for a folder if needed,
 * and shows the login dialog. Opening the configured current file also runs the stepwise schema
 * upgrade in UpdateDataBase and looks up the system user indexes used when logging failures and
 * alarms. After a login, a one-second thread-pool timer counts idle seconds; on timeout it
 * notifies the host through SoftwareTimedOut and repeats the login dialog on the UI thread until
 * one succeeds, and privileges are checked by position in the group's privilege string loaded at
 * login.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Odbc;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using ResourceProtection;


namespace CFR
	{
	/// <summary>
	/// Holds one open connection plus the logged-in user's index, name, privileges and idle
	/// timeout; query methods use DataBaseConnection as it stands, so OpenDBConnection must have
	/// succeeded first.
	/// </summary>
	[ Browsable ( false ) , EditorBrowsable ( EditorBrowsableState.Never ) ]
	internal class CFRDataBase
		{
		#region Private and internal members

		/// <summary>
		/// True when constructed for DatPass; it suppresses the extra info text on the re-login
		/// dialog.
		/// </summary>
		private bool DatPassRun ;

		/// <summary>
		/// Set by OpenDBConnection(FileInfo): true only for the file named DataBaseName in the
		/// configured folder; it gates the schema upgrade, the system-user lookup and
		/// CreateNewDatabase.
		/// </summary>
		private bool _CurrentDB ;

		private string DataBaseConnectionString ;

		/// <summary>
		/// Replaced, not reused, on each open; read elsewhere through the DataBaseConnection
		/// property.
		/// </summary>
		private OdbcConnection _DataBaseConnection ;

		/// <summary>
		/// Appended directly to CFRDBPath, so that path must end with a backslash; OpenDBConnection
		/// compares it against DirectoryName plus a backslash.
		/// </summary>
		private string DataBaseName = "CFRDataBase.mdb" ;

		/// <summary>
		/// Index of the logged-in user, written by LoginUser and ResetUser and used as the default
		/// author of audit rows.
		/// </summary>
		internal int UserIndex ;
		internal string UsersName = "" ;

		/// <summary>
		/// Both stay -1 until FindSystemUsers finds the system rows; AddActionToDataBase refuses
		/// negative indexes, so until then failed logins and alarm events produce no row.
		/// </summary>
		internal int InvalidUserIndex = -1 ;
		internal int NoUserIndex = -1 ;

		/// <summary>
		/// One character per privilege, indexed by the DataBasePrivileges value, where '1' grants
		/// it; null until LoginUser or ResetUser assigns it.
		/// </summary>
		internal string UserPrivilegesStr ;

		/// <summary>
		/// Created stopped; StartInactivityCheck arms it to fire every second on a thread-pool
		/// thread.
		/// </summary>
		private System.Threading.Timer InactivityTimer ;
		/// <summary>
		/// Counts consecutive idle seconds and is compared with InactivityTimeOutInSeconds.
		/// </summary>
		private long InactivityTimerCounter ;
		/// <summary>
		/// Re-entry guard: stays true while a tick is blocked in its re-login loop, so later ticks
		/// return at once.
		/// </summary>
		private bool CheckingUserLogInDueToInactivity ;
		/// <summary>
		/// Read from the user's InactivityTimeout column at login; zero or less leaves the idle
		/// check off.
		/// </summary>
		private long InactivityTimeOutInMinutes ;
		private long InactivityTimeOutInSeconds ;

		/// <summary>
		/// Lets CheckUserLogin be marshalled to the UI thread through Control.Invoke.
		/// </summary>
		private delegate bool LoginCallback ( bool EnableClose ) ;

		/// <summary>
		/// Numeric value of the DataBaseApplications passed in; written as EventLocation in audit
		/// rows, and the value 1 additionally requires PrivilegeUserAdmin at login.
		/// </summary>
		private int ApplicationIndex ;

		/// <summary>
		/// Mirrors the Win32 LASTINPUTINFO structure: cbSize must hold the structure size before
		/// the call, and dwTime receives the tick count of the last input.
		/// </summary>
		private struct LASTINPUTINFO
			{
			// Make sure this struct is the size required!
			[ MarshalAs ( UnmanagedType.U4 ) ] internal int cbSize ;
			// Last input time
			[ MarshalAs ( UnmanagedType.U4 ) ] internal UInt32 dwTime ;

			/// <summary>
			/// Size of the marshalled structure, two 4-byte fields, so 8 bytes.
			/// </summary>
			internal static readonly int SizeOf =
				Marshal.SizeOf ( typeof ( LASTINPUTINFO ) ) ;
			}

		/// <summary>
		/// Fills dwTime and returns false on failure, in which case GetLastInputTime reports zero
		/// idle seconds.
		/// </summary>
		[ DllImport ( "user32.dll" ) ]
		private static extern bool GetLastInputInfo ( ref LASTINPUTINFO plii ) ;

		/// <summary>
		/// Cached by the first UpdateAuditTrailInDataGridView call and refilled later;
		/// CloseDBConnection disposes and clears them so the next call rebuilds them on the new
		/// connection.
		/// </summary>
		private OdbcDataAdapter AuditTrailDataAdapter ;
		private DataSet AuditTrailDataSet ;

		/// <summary>
		/// Used only to marshal the login dialog onto its UI thread when the call comes from the
		/// timer.
		/// </summary>
		private Form FormParent ;

		#endregion


		#region Delegates

		/// <summary>
		/// Host callback, told true when the idle timeout hits and false after each successful
		/// login; may be null.
		/// </summary>
		private readonly SoftwareTimedOutDelegate SoftwareTimedOut ;

		#endregion


		#region Events

		/// <summary>
		///     Alarm was added to the data base.
		/// </summary>
		internal event AlarmWasAddedEventHandler AlarmWasAddedEvent ;

		/// <summary>
		/// Raised after each ActionAlarmOn action, whether or not its row was inserted.
		/// </summary>
		internal delegate void AlarmWasAddedEventHandler ( object sender ,
			EventArgs e ) ;

		/// <summary>
		///     User logged in successfully.
		/// </summary>
		internal event UserLoggedInEventHandler UserLoggedInEvent ;

		/// <summary>
		/// Raised on the UI thread after the login dialog closes with any result other than Cancel.
		/// </summary>
		internal delegate void UserLoggedInEventHandler ( object sender ,
			EventArgs e ) ;

		#endregion


		#region Constructors


		/// <summary>
		///     Constructor to set settings file.
		/// </summary>
		/// <param name="FormParent"> Form parent </param>
		/// <param name="softwareInfo"> Software information </param>
		/// <param name="currentApplication"> Current application </param>
		/// <param name="softwareTimedOut"> Software timed out event handler </param>
		internal CFRDataBase ( Form FormParent , DataBaseApplications currentApplication ,
			SoftwareSpace.Software softwareInfo , SoftwareTimedOutDelegate softwareTimedOut )
			{
			this.FormParent = FormParent ;

			SoftwareTimedOut = softwareTimedOut ;

			// Only DatPass and DataNET set ProductName here; any other application leaves the
			// existing value in place.
			DatPassRun = ( currentApplication == DataBaseApplications.ApplicationDatPass ) ;
			if ( DatPassRun )
				CFRSettingsFile.ProductName = "DatPass" ;
			else if ( currentApplication == DataBaseApplications.ApplicationDataNet )
				CFRSettingsFile.ProductName = "DataNET" ;

			CFRSettingsFile.DatPassSettings.LoadSettings ( ) ;
			// Registers this instance as the shared database that other code reaches through
			// CFRSettingsFile.
			CFRSettingsFile.CFRDB = this ;

			ApplicationIndex = ( int ) currentApplication ;

			CFRSettingsFile.ClientSoftwareInfo = softwareInfo ;

			#region Create Inactivity Timer

			// Initiate Inactivity Timer.
			InactivityTimer = new System.Threading.Timer (
				InactivityTimer_Tick , null , -1 , 1000 ) ;
			// The due time of -1 above leaves the timer stopped until a login calls
			// StartInactivityCheck; the re-entry guard starts clear.
			CheckingUserLogInDueToInactivity = false ;

			#endregion Create Inactivity Timer

			CFRSettingsFile.DatPassSettings.SaveSettings ( ) ;
			}

		#endregion


		#region Properties

		/// <summary>
		///     DataBaseConnection property gets the database connection.
		/// </summary>
		/// <returns> OdbcConnection </returns>
		/// <value>
		///     The property DataBaseConnection gives the database connection of type
		///     OdbcConnection.
		/// </value>
		internal OdbcConnection DataBaseConnection
			{
			get { return _DataBaseConnection ; }
			}

		/// <summary>
		///     Gets and sets the path where the data base is located.
		/// </summary>
		/// <returns> String </returns>
		/// <value>
		///     The property CFRDBPath returns the path where the data base is located. This
		///     property is part of the settings file.
		/// </value>
		internal string CFRDBPath
			{
			// Changing the path does not reopen the connection; OpenDBConnection reads it only
			// when called.
			get { return CFRSettingsFile.DatPassSettings.CFRDBPath ; }
			set { CFRSettingsFile.DatPassSettings.CFRDBPath = value ; }
			}

		#endregion


		#region Attributes

		/// <summary>
		///     Gets and sets the sygnal if the current database is being used to store
		///     data that is being or will be logged to or from the logger.
		/// </summary>
		/// <returns> Boolean </returns>
		/// <value>
		///     The attribute CurrentDB returns true if the current database is being used
		///     to store data that is being or will be logged to or from the logger. It
		///     returns false if the database is for archive reasons only no data from or
		///     for the logger is being stored.
		/// </value>
		internal bool CurrentDB
			{
			get { return _CurrentDB ; }
			set { _CurrentDB = value ; }
			}

		/// <summary>
		///     Gets the product name for which this data base is configured.
		/// </summary>
		/// <returns> String </returns>
		/// <value>
		///     The attribute ProductName returns the product name for which this data base
		///     is configured.
		/// </value>
		internal string ProductName
			{
			get { return CFRSettingsFile.ProductName ; }
			}

		#endregion


		#region Methodes

		/// <summary>
		///     Function to create an action logger delegate.
		/// </summary>
		/// <returns> AddActionToDataBaseDelegate. </returns>
		internal AddActionToDataBaseDelegate GetAddActionToDataBaseDelegate ( )
			{
			// Method-group conversion: the delegate's signature decides which AddActionToDataBase
			// overload is bound.
			return AddActionToDataBase ;
			}

		/// <summary>
		///     Function to create a delegate to know if a certain user has a certain
		///     privilege.
		/// </summary>
		/// <returns> UserHasPrivilegeDelegate </returns>
		internal UserHasPrivilegeDelegate GetUserHasPrivilegeDelegate ( )
			{
			// Bound to this instance, so the delegate reads the privileges of whoever is logged in
			// when it is invoked.
			return UserHasPrivilege ;
			}

		/// <summary>
		///     Function to initialize database connection.
		/// </summary>
		/// <returns> Boolean </returns>
		internal bool Initialize ( )
			{
			// Login is attempted only when the file opened; this first login passes EnableClose
			// true.
			bool Init = OpenDBConnection ( ) ;
			if ( ! Init )
				return false ;
			return CheckUserLogin ( true ) ;
			}

		/// <summary>
		///     Function to close data base connections.
		/// </summary>
		internal void Close ( )
			{
			CloseDBConnection ( ) ;
			}

		/// <summary>
		///     Function to open a data base connection.
		/// </summary>
		/// <returns> Boolean </returns>
		internal bool OpenDBConnection ( )
			{
			// Path and name are joined without a separator, e.g. a CFRDBPath ending in a backslash
			// followed by CFRDataBase.mdb.
			FileInfo CFRDBFile = new FileInfo (
				CFRSettingsFile.DatPassSettings.CFRDBPath + DataBaseName ) ;
			// First tries to build the file from the embedded schema; CreateDataBase refreshes
			// this FileInfo so the next Exists test sees the result.
			if ( ! CFRDBFile.Exists )
				CreateDataBase ( CFRDBFile ) ;
			if ( ! CFRDBFile.Exists )
				{
				CFRDBPathForm DBPath = new CFRDBPathForm (
					CFRSettingsFile.DatPassSettings.CFRDBPath , false ) ;

				// Repeats until a chosen folder contains the file; each pass builds a fresh
				// FileInfo so Exists reflects the new path. Cancel returns false without calling
				// SaveSettings.
				while ( CFRDBFile.Exists == false )
					{
					MessageBox.Show (
						CFRSettingsFile.DatPassSettings.GetString ( "DataBasePathDoesNotHaveDataBaseFile" ) ,
						ProductName ) ;

					if ( DBPath.ShowDialog ( ) == DialogResult.Cancel )
						return false ;

					CFRSettingsFile.DatPassSettings.CFRDBPath = DBPath.CFRDBPath ;
					CFRDBFile = new FileInfo (
						CFRSettingsFile.DatPassSettings.CFRDBPath + DataBaseName ) ;
					}

				// Persisted only when the user had to pick a new folder.
				CFRSettingsFile.DatPassSettings.SaveSettings ( ) ;
				}

			// Opens the file found; the overload decides CurrentDB by comparing it with the path
			// now in the settings.
			return OpenDBConnection ( CFRDBFile ) ;
			}

		/// <summary>
		///     Function to open a data base file.
		/// </summary>
		/// <returns> Boolean </returns>
		/// <param name="DBFile"> Data base file information </param>
		internal bool OpenDBConnection ( FileInfo DBFile )
			{
			try
				{
				// A missing file returns false before the existing connection is touched.
				if ( ! DBFile.Exists )
					return false ;

				// The previous connection and the cached audit-trail objects are released before
				// the new connection is created.
				CloseDBConnection ( ) ;

				// Example: CFRDBPath "D:\Logs\" matches a file whose DirectoryName is "D:\Logs"
				// and whose Name is CFRDataBase.mdb; any other folder or name marks an archive.
				// The comparison is case-sensitive.
				CurrentDB = ( CFRSettingsFile.DatPassSettings.CFRDBPath ==
							  DBFile.DirectoryName + @"\" &&
							  DataBaseName == DBFile.Name ) ;

				DataBaseConnectionString = GetConnectionString ( DBFile ) ;

				_DataBaseConnection =
					new OdbcConnection ( DataBaseConnectionString ) ;
				DataBaseConnection.Open ( ) ;

				// Only the current database is upgraded and has its system users looked up; an
				// archive opened through LoadDatabaseFile keeps the InvalidUserIndex and
				// NoUserIndex values from before.
				if ( CurrentDB )
					{
					if ( DataBaseConnection.State == ConnectionState.Open )
						{
						UpdateDataBase ( ) ;

						FindSystemUsers ( ) ;
						}
					}

				return ( DataBaseConnection.State == ConnectionState.Open ) ;
				}
			catch ( Exception err )
				{
				// Any failure, including one inside UpdateDataBase or FindSystemUsers, is shown
				// and reported as false; in that case the connection may stay open.
				DialogResult res = MessageBox.Show ( err.Message , ProductName ) ;
				return false ;
				}
			}

		/// <summary>
		///     Function to build the connection string of a data base file (Database= names the file
		///     for the SQLite driver that stands for the Access driver here).
		/// </summary>
		private static string GetConnectionString ( FileInfo DBFile )
			{
			// DBQ is the key the Access driver reads; the same path is repeated under Database=,
			// with user Admin and an empty password.
			return @"DRIVER={Microsoft Access Driver (*.mdb)}; DBQ=" + DBFile.FullName +
				   ";Database=" + DBFile.FullName + ";Uid=Admin;Pwd=" ;
			}

		/// <summary>
		///     Function to create a missing data base file from the schema CFRDataBase.sql.
		/// </summary>
		/// <param name="DBFile"> Data base file information </param>
		private static void CreateDataBase ( FileInfo DBFile )
			{
			try
				{
				// Creates the folder first; CreateDirectory does nothing when the folder exists.
				Directory.CreateDirectory ( DBFile.DirectoryName ) ;
				// The schema comes from the assembly resource CFRDataBase.sql and runs as a single
				// command; if the resource is absent the StreamReader constructor throws and the
				// catch below absorbs it.
				using ( StreamReader Schema = new StreamReader ( typeof ( CFRDataBase ).Assembly.GetManifestResourceStream ( "CFRDataBase.sql" ) ) )
				using ( OdbcConnection Connection = new OdbcConnection ( GetConnectionString ( DBFile ) ) )
					{
					Connection.Open ( ) ;
					new OdbcCommand ( Schema.ReadToEnd ( ) , Connection ).ExecuteNonQuery ( ) ;
					}
				}
			catch ( Exception )
				{
				}
			// Every failure is swallowed, and the caller learns the outcome only from Exists,
			// which FileInfo caches until Refresh is called.
			DBFile.Refresh ( ) ;
			}

		/// <summary>
		///     Function to load a data base file.
		/// </summary>
		/// <returns> Boolean </returns>
		/// <param name="DBFileName"> Data base file name </param>
		internal bool LoadDatabaseFile ( string DBFileName )
			{
			// Opens any file path as the active connection; CurrentDB becomes true only if it is
			// the configured database file.
			return OpenDBConnection ( new FileInfo ( DBFileName ) ) ;
			}

		/// <summary>
		///     Function to close data base connection.
		/// </summary>
		internal void CloseDBConnection ( )
			{
			try
				{
				// Audit-trail objects are dropped first so a later grid refresh builds them
				// against whatever connection is opened next.
				if ( AuditTrailDataAdapter != null )
					{
					AuditTrailDataAdapter.Dispose ( ) ;
					AuditTrailDataAdapter = null ;
					}

				if ( AuditTrailDataSet != null )
					{
					AuditTrailDataSet.Clear ( ) ;
					AuditTrailDataSet.Dispose ( ) ;
					AuditTrailDataSet = null ;
					}
				}
			catch ( Exception err )
				{
				DialogResult res = MessageBox.Show ( err.Message , ProductName ) ;
				}

			// Separate try, so the connection is still closed when disposing the audit objects
			// throws.
			try
				{
				// Does nothing when no connection was ever created; the OdbcConnection object
				// itself is kept and only closed.
				if ( DataBaseConnection != null )
					{
					if ( DataBaseConnection.State != ConnectionState.Closed )
						{
						DataBaseConnection.Close ( ) ;
						}
					}
				}
			catch ( Exception err )
				{
				DialogResult res = MessageBox.Show ( err.Message , ProductName ) ;
				}
			}

		/// <summary>
		///     Function to move the data base.
		/// </summary>
		internal void MoveDatabase ( )
			{
			try
				{
				// Needs the move privilege bit, so UserPrivilegesStr must already be set.
				if ( ! UserHasPrivilege ( DataBasePrivileges.PrivilegeMoveDatabase ) )
					{
					DialogResult res = MessageBox.Show (
						CFRSettingsFile.DatPassSettings.GetString (
							"UserDoesNotHavePrivilegeTo" ) , ProductName ) ;
					return ;
					}

				CFRDBPathForm DBPath =
					new CFRDBPathForm ( CFRSettingsFile.DatPassSettings.CFRDBPath , true ) ;

				// Only OK proceeds; Cancel or closing the dialog changes nothing.
				if ( DBPath.ShowDialog ( ) == DialogResult.OK )
					{
					// Paths are compared as typed text, so the same folder written with different
					// case or without the trailing backslash counts as a different one.
					if ( CFRSettingsFile.DatPassSettings.CFRDBPath == DBPath.CFRDBPath )
						{
						DialogResult res = MessageBox.Show (
							CFRSettingsFile.DatPassSettings.GetString (
								"ChosenPathIsTheSameAsTheDataBasePath" ) , ProductName ) ;
						}
					else
						{
						// The message result is not examined; the move goes ahead once it is
						// dismissed.
						DialogResult res = MessageBox.Show (
							CFRSettingsFile.DatPassSettings.GetString (
								"ThisOperationWillEditTheSettingsOfThe" ) , ProductName ) ;

						// The connection is closed before the file is moved and reopened from the
						// new path afterwards.
						CloseDBConnection ( ) ;

						FileInfo CurDataBaseFile =
							new FileInfo ( CFRSettingsFile.DatPassSettings.CFRDBPath +
										   DataBaseName ) ;
						// MoveTo throws if the target already exists; the catch below then reopens
						// at the path still held in the settings.
						CurDataBaseFile.MoveTo ( DBPath.CFRDBPath + DataBaseName ) ;
						CFRSettingsFile.DatPassSettings.CFRDBPath = DBPath.CFRDBPath ;

						bool Opened = OpenDBConnection ( ) ;

						// Logged after reopening, with the new folder as FileName, so the row is
						// written into the moved file.
						bool AddActionWorked = AddActionToDataBase (
							DataBaseActions.ActionMoveDataBase , "" , -1 , DBPath.CFRDBPath ,
							"" ) ;

						CFRSettingsFile.DatPassSettings.SaveSettings ( ) ;
						}
					}
				}
			catch ( Exception err )
				{
				// Reopens from whichever path the settings hold at the moment of failure: the old
				// one if MoveTo failed, the new one if a later step did.
				OpenDBConnection ( ) ;
				DialogResult res = MessageBox.Show ( err.Message , ProductName ) ;
				}
			}

		/// <summary>
		///     Function to know if a group of users is in use.
		/// </summary>
		/// <returns> Boolean </returns>
		/// <param name="GroupIndex"> Group index number </param>
		internal bool GroupInUse ( int GroupIndex )
			{
			try
				{
				// Counts only non-admin, active, not-deleted users; GroupIndex is an int, so the
				// concatenation yields a plain number.
				string StrCmd = "SELECT * FROM [Users] WHERE [GroupIndex]=" + GroupIndex +
								" AND [AdminUserType]=false AND [IsActive]=true AND [DeleteState]=0" ;
				OdbcCommand QUser = new OdbcCommand ( StrCmd , DataBaseConnection ) ;
				OdbcDataReader RUser = null ;
				bool isInUse = false ;

				RUser = QUser.ExecuteReader ( ) ;

				// One matching row is enough to report the group as in use.
				if ( RUser.Read ( ) )
					isInUse = true ;

				return isInUse ;
				}
			catch ( Exception )
				{
				// Any query error reports true, the same answer as for a group in use.
				return true ;
				}
			}

		/// <summary>
		///     Function to get the user group data base table.
		/// </summary>
		/// <returns> List of UserGroupStruct </returns>
		internal List<UserGroupStruct> GetUserGroupTable ( )
			{
			try
				{
				// Includes inactive and deleted users; only administrators are excluded.
				const string StrCmd =
					"SELECT * FROM [Users] WHERE [AdminUserType]=false" ;
				OdbcCommand QUser = new OdbcCommand ( StrCmd , DataBaseConnection ) ;
				OdbcDataReader RUser = QUser.ExecuteReader ( ) ;

				UserGroupStruct UGStruct ;
				List<UserGroupStruct> UserGroup =
					new List<UserGroupStruct> ( ) ;

				while ( RUser.Read ( ) )
					{
					UGStruct = new UserGroupStruct ( ) ;

					UGStruct.UserName = ( string ) RUser [ "UserName" ] ;
					// Rows named exactly invalid_user or a single space are skipped.
					if ( UGStruct.UserName != "invalid_user" &&
						 UGStruct.UserName != " " )
						{
						// A name longer than ten characters that starts with the ten-character
						// marker has the marker removed, e.g. the marker followed by "op1" becomes
						// "op1".
						if ( UGStruct.UserName.Length > 10 )
							{
							if ( UGStruct.UserName.Substring ( 0 , 10 ) == "[||\\||\\||]" )
								UGStruct.UserName = UGStruct.UserName.Substring ( 10 ,
									UGStruct.UserName.Length - 10 ) ;
							}

						UGStruct.GroupName = ( string ) RUser [ "GroupName" ] ;
						UGStruct.UserIsActive = ( bool ) RUser [ "IsActive" ] ;

						UserGroup.Add ( UGStruct ) ;
						}
					}

				return UserGroup ;
				}
			catch ( Exception )
				{
				// Any error, such as a null column failing its cast, returns null instead of a
				// partial list.
				return null ;
				}
			}

		/// <summary>
		///     Function to update the audit trail on the data grid view.
		/// </summary>
		/// <param name="AuditTrailDataGridView"> View of the DataGridView </param>
		/// <param name="cellFormat"> Cell format delegate </param>
		/// <param name="cellParse"> Cell parse delegate </param>
		internal void UpdateAuditTrailInDataGridView (
			ref DataGridView AuditTrailDataGridView , ConvertEventHandler cellFormat ,
			ConvertEventHandler cellParse )
			{
			// All errors are swallowed, leaving the grid as it was.
			try
				{
				// Nothing happens without a grid.
				if ( AuditTrailDataGridView != null )
					{
					// After the first call, the same DataSet is cleared and refilled, so the
					// existing BindingSource keeps pointing at it.
					if ( AuditTrailDataAdapter != null && AuditTrailDataSet != null )
						{
						AuditTrailDataSet.Clear ( ) ;
						int AuditTrailRecordCount = AuditTrailDataAdapter.Fill (
							AuditTrailDataSet ) ;

						AuditTrailDataGridView.Refresh ( ) ;
						AuditTrailDataGridView.Update ( ) ;
						}
					else
						{
						// First call: builds the adapter and DataSet, keeps them in the fields,
						// fills them and binds the grid; the adapter's select command is then
						// replaced by an equivalent command object.
						const string StrCmdAuditTrail =
							"SELECT * FROM [AuditTrail] ORDER BY [DateTimeLocal]" ;
						OdbcCommand QAuditTrail = new OdbcCommand ( StrCmdAuditTrail ,
							DataBaseConnection ) ;

						AuditTrailDataAdapter = new OdbcDataAdapter (
							StrCmdAuditTrail , DataBaseConnection ) ;
						AuditTrailDataAdapter.SelectCommand = QAuditTrail ;
						AuditTrailDataSet = new DataSet ( ) ;
						AuditTrailDataSet.DataSetName = "AuditTrail" ;
						int AuditTrailRecordCount =
							AuditTrailDataAdapter.Fill ( AuditTrailDataSet ) ;

						AuditTrailDataGridView.DataSource =
							new BindingSource ( AuditTrailDataSet ,
								"AuditTrail" ) ;
						AuditTrailDataGridView.Refresh ( ) ;
						AuditTrailDataGridView.Update ( ) ;
						}
					}
				}
			catch ( Exception )
				{
				}
			}

		/// <summary>
		///     Function to create a new database.
		/// </summary>
		internal void CreateNewDatabase ( )
			{
			// Three preconditions, each ending with a message: the maintenance privilege, no
			// ActionAlarmOn row without a reason, and the current database rather than an archive.
			if ( ! UserHasPrivilege ( DataBasePrivileges.PrivilegeMaintainLogs ) )
				{
				DialogResult res = MessageBox.Show (
					CFRSettingsFile.DatPassSettings.GetString (
						"UserDoesNotHavePrivilegeToCreateSameDatabase" ) , ProductName ) ;
				return ;
				}

			// CheckUnexplainedAlarms returns 0 on a query error, so an error there lets the
			// operation continue.
			if ( CheckUnexplainedAlarms ( ) > 0 )
				{
				MessageBox.Show ( CFRSettingsFile.DatPassSettings.GetString (
						"CreateDatabaseUnexplainedAlarmError" ) ,
					ProductName ) ;
				return ;
				}
			if ( ! CurrentDB )
				{
				MessageBox.Show (
					CFRSettingsFile.DatPassSettings.GetString ( "CreateDatabaseNotCurrent" ) ,
					ProductName ) ;
				return ;
				}

			// Closed before the copy and reopened after it; CopyTo with true overwrites a copy of
			// the same name.
			CloseDBConnection ( ) ;

			// Copy current database and make a new one.
			FileInfo CurDBFile = new FileInfo ( CFRSettingsFile.DatPassSettings.CFRDBPath +
												DataBaseName ) ;
			// The timestamped copy keeps the full history while the live file is trimmed below.
			FileInfo NewDBFile = CurDBFile.CopyTo (
				CFRSettingsFile.DatPassSettings.CFRDBPath + "MaintainLog_" +
				DateTime.Now.ToString ( "dd-MM-yy_HH-mm_ss_dd" ) + ".mdb" , true ) ;

			// Reopening the current file also reruns UpdateDataBase and FindSystemUsers.
			OpenDBConnection ( ) ;

			// Removes every row of PerformedActions in the live file; AuditTrail rows are left as
			// they are.
			const string StrCmdMaintainLog = "DELETE * FROM [PerformedActions]" ;
			OdbcCommand QMaintainLog = new OdbcCommand ( StrCmdMaintainLog ,
				DataBaseConnection ) ;
			QMaintainLog.ExecuteNonQuery ( ) ;

			// The maintenance entry is written under the current user into the trimmed file.
			bool AddActionWorked = AddActionToDataBase (
				DataBaseActions.ActionMintenance ) ;
			}

		/// <summary>
		///     Function to get the records of the audit trail table.
		/// </summary>
		/// <returns> DataSet. </returns>
		internal DataSet GetAuditTrail ( )
			{
			// Unlike UpdateAuditTrailInDataGridView, this builds local objects that shadow the
			// fields, so the cached grid source is left alone and the caller owns the returned
			// DataSet.
			const string StrCmdAuditTrail =
				"SELECT * FROM [AuditTrail] ORDER BY [DateTimeLocal]" ;
			OdbcCommand QAuditTrail = new OdbcCommand ( StrCmdAuditTrail ,
				DataBaseConnection ) ;

			OdbcDataAdapter AuditTrailDataAdapter = new OdbcDataAdapter (
				StrCmdAuditTrail , DataBaseConnection ) ;
			AuditTrailDataAdapter.SelectCommand = QAuditTrail ;
			DataSet AuditTrailDataSet = new DataSet ( ) ;
			AuditTrailDataSet.DataSetName = "AuditTrail" ;
			int AuditTrailRecordCount =
				AuditTrailDataAdapter.Fill ( AuditTrailDataSet ) ;

			return AuditTrailDataSet ;
			}


		/// <summary>
		///     Function to update a new user.
		/// </summary>
		/// <param name="OldUserName"> Old user name </param>
		/// <param name="NewUserName"> New user name </param>
		/// <param name="UserID"> User identification </param>
		/// <param name="Password"> User password </param>
		internal void UpdateNewUserUser ( string OldUserName , string NewUserName ,
			string UserID , string Password )
			{
			// Values go in as positional ? parameters, so the four AddWithValue calls must stay in
			// placeholder order; LastUpdated is written inline in the M/d/yyyy H:m:ss tt format
			// used throughout this class.
			string StrCmd = "UPDATE [Users] SET [UserName]=?, [UserID]=?, [Password]=?" +
							", [LastUpdated]='" + DateTime.Now.ToString ( "M/d/yyyy H:m:ss tt" ) +
							"' WHERE [UserName]=?" ;

			OdbcCommand QNewUser = new OdbcCommand ( StrCmd , DataBaseConnection ) ;
			QNewUser.Parameters.AddWithValue ( "@UserName" , NewUserName ?? "" ) ;
			QNewUser.Parameters.AddWithValue ( "@UserID" , UserID ?? "" ) ;
			QNewUser.Parameters.AddWithValue ( "@Password" , Password ?? "" ) ;
			QNewUser.Parameters.AddWithValue ( "@OldUserName" , OldUserName ?? "" ) ;
			// Every row whose UserName equals OldUserName is updated; the affected count is not
			// checked.
			int recordsAffected = QNewUser.ExecuteNonQuery ( ) ;
			}

		/// <summary>
		///     Function to find unexplained alarms.
		/// </summary>
		/// <param name="AlarmEventInfoList"> Alarm event information list </param>
		internal void FindUnexplainedAlarms ( out List<AlarmEventInformation>
			AlarmEventInfoList )
			{
			// The list is always created, so callers get an empty list when no alarm lacks a
			// reason; query errors reach the caller.
			AlarmEventInfoList = new List<AlarmEventInformation> ( ) ;

			// Selects ActionAlarmOn rows whose EventReason is an empty string; a null reason does
			// not match ''.
			string StrCmd = "SELECT * FROM [AuditTrail] WHERE [EventIndex]=" +
							( int ) DataBaseActions.ActionAlarmOn + " AND [EventReason]=''" ;
			OdbcCommand QUnexplainedAlarms = new OdbcCommand ( StrCmd , DataBaseConnection ) ;
			OdbcDataReader RUnexplainedAlarms = QUnexplainedAlarms.ExecuteReader ( ) ;

			while ( RUnexplainedAlarms.Read ( ) )
				{
				// Description is the timestamp, comment and reason joined by " - "; the reason
				// part is empty for every selected row.
				string Description =
					( ( DateTime ) RUnexplainedAlarms [ "DateTimeLocal" ] ).ToString ( "M/d/yyyy H:m:ss tt" ) +
					" - " + ( string ) RUnexplainedAlarms [ "Comment" ] + " - " +
					( string ) RUnexplainedAlarms [ "EventReason" ] ;
				UInt32 AlarmSerial ;
				try
					{
					// The Comment text is parsed as the serial number; anything UInt32.Parse
					// rejects, such as "12A", gives 0.
					AlarmSerial = UInt32.Parse (
						( string ) RUnexplainedAlarms [ "Comment" ] ) ;
					}
				catch ( Exception )
					{
					AlarmSerial = 0 ;
					}

				AlarmEventInfoList.Add ( new AlarmEventInformation (
					( int ) RUnexplainedAlarms [ "EventId" ] , AlarmSerial ,
					Description ) ) ;
				}
			}

		/// <summary>
		///     Function to update the alarm reason.
		/// </summary>
		/// <param name="AlarmEventInfo"> Alarm event information </param>
		/// <param name="ReasonString"> Alarm reason text </param>
		internal void UpdateAlarmReason ( AlarmEventInformation AlarmEventInfo ,
			string ReasonString )
			{
			// The reason is a parameter, while the EventId from AlarmEventInfo is concatenated
			// into the command text.
			string StrCmd = "UPDATE [AuditTrail] SET [EventReason]=?" +
							" WHERE [EventId]=" + AlarmEventInfo.ID ;
			OdbcCommand QUpdateAlarmReason = new OdbcCommand ( StrCmd , DataBaseConnection ) ;
			QUpdateAlarmReason.Parameters.AddWithValue ( "@EventReason" , ReasonString ?? "" ) ;
			int recordsAffected = QUpdateAlarmReason.ExecuteNonQuery ( ) ;

			// Logged through the five-argument overload: empty Reason and FileName are left out,
			// the serial is stored only when above 0, and the description goes into Comment.
			bool AddActionWorked = AddActionToDataBase (
				DataBaseActions.ActionUpdateAlarmReason , "" ,
				AlarmEventInfo.SerialNumber , "" , AlarmEventInfo.Description ) ;
			}

		/// <summary>
		///     Function to check for unexplained alarms.
		/// </summary>
		/// <returns> Long. </returns>
		internal long CheckUnexplainedAlarms ( )
			{
			try
				{
				// Same filter as FindUnexplainedAlarms; the rows are counted by reading through
				// them.
				string StrCmd = "SELECT * FROM [AuditTrail] WHERE [EventIndex]=" +
								( int ) DataBaseActions.ActionAlarmOn +
								" AND [EventReason]=''" ;
				OdbcCommand QUnexplainedAlarms = new OdbcCommand ( StrCmd ,
					DataBaseConnection ) ;
				OdbcDataReader RUnexplainedAlarms = QUnexplainedAlarms.ExecuteReader ( ) ;

				long NumberOfUnexplainedAlarms = 0 ;
				while ( RUnexplainedAlarms.Read ( ) )
					NumberOfUnexplainedAlarms++ ;

				return NumberOfUnexplainedAlarms ;
				}
			catch ( Exception )
				{
				// A query error counts as no unexplained alarms.
				return 0 ;
				}
			}

		/// <summary>
		///     Function to check Find the system users, invalid and no user.
		/// </summary>
		internal void FindSystemUsers ( )
			{
			// System rows carry the ten-character marker in front of their name; the doubled
			// backslashes in the C# literal become single ones in the SQL.
			string StrCmd =
				"SELECT * FROM [Users] WHERE [UserName]='[||\\||\\||]invalid_user'" ;
			OdbcCommand QUser = new OdbcCommand ( StrCmd , DataBaseConnection ) ;
			OdbcDataReader RUser = QUser.ExecuteReader ( ) ;
			// If the row is absent the index keeps its previous value, -1 on a fresh instance.
			if ( RUser.Read ( ) )
				{
				InvalidUserIndex = ( int ) RUser [ "UserIndex" ] ;
				}

			StrCmd = "SELECT * FROM [Users] WHERE [UserName]='[||\\||\\||]no_user'" ;
			QUser = new OdbcCommand ( StrCmd , DataBaseConnection ) ;
			RUser = QUser.ExecuteReader ( ) ;
			if ( RUser.Read ( ) )
				{
				NoUserIndex = ( int ) RUser [ "UserIndex" ] ;
				}
			}

		/// <summary>
		///     Function to get a new user information list.
		/// </summary>
		/// <returns> ArrayList. </returns>
		internal ArrayList GetNewUsersInfoList ( )
			{
			ArrayList NewUsersInfoList = new ArrayList ( ) ;

			// Reads every user and keeps only names beginning with the marker, returning
			// NewUserInformation items with the marker stripped.
			string StrCmd = "SELECT * FROM [Users]" ;
			OdbcCommand QUser = new OdbcCommand ( StrCmd , DataBaseConnection ) ;
			OdbcDataReader RUser = QUser.ExecuteReader ( ) ;

			while ( RUser.Read ( ) )
				{
				string UserName = ( string ) RUser [ "UserName" ] ;
				if ( UserName.StartsWith ( "[||\\||\\||]" ) )
					{
					// Two integer columns whose names come from StringDecoder; a null value fails
					// the cast and the exception reaches the caller.
					int ActiveState = ( int ) RUser [ StringDecoder.GetString ( 3591 ) ] ;
					int DeleteState = ( int ) RUser [ StringDecoder.GetString ( 3618 ) ] ;

					NewUsersInfoList.Add ( new NewUserInformation (
						UserName.Substring ( 10 ) , ActiveState , DeleteState ) ) ;
					}
				}

			return NewUsersInfoList ;
			}

		/// <summary>
		///     Function to check user log-in.
		/// </summary>
		/// <returns> Boolean </returns>
		/// <param name="EnableClose"> Boolean </param>
		private bool CheckUserLogin ( bool EnableClose )
			{
			try
				{
				// The timer callback runs off the UI thread, so the call is reissued through
				// Invoke and blocks until the dialog on the form's thread returns.
				if ( FormParent.InvokeRequired )
					{
					LoginCallback callback = CheckUserLogin ;
					return ( bool ) FormParent.Invoke ( callback , new object [ ] {EnableClose} ) ;
					}
				else
					{
					// The login form receives this instance; EnableClose is passed through
					// unchanged.
					LoginForm LoginDialog = new LoginForm ( this , EnableClose ,
						CFRSettingsFile.ClientSoftwareInfo.FullName ) ;

					// Only non-DatPass runs in re-login mode, where EnableClose is false, show the
					// existing-user prompt.
					if ( ! DatPassRun )
						if ( ! EnableClose )
							LoginDialog.InfoText = CFRSettingsFile.DatPassSettings.GetString (
								"PleaseTypeAnExisting_User_IDAndPass" ) ;

					// Cancel reports failure; in the re-login loops of InactivityTimer_Tick and
					// LogOff that simply shows the dialog again.
					if ( LoginDialog.ShowDialog ( ) == DialogResult.Cancel )
						return false ;

					// The event fires before the host is told that the timeout is over.
					if ( UserLoggedInEvent != null )
						UserLoggedInEvent ( this , new EventArgs ( ) ) ;

					SoftwareTimedOutAux ( false ) ;

					return true ;
					}
				}
			catch ( Exception )
				{
				// Any exception, including one from Invoke, reports false.
				return false ;
				}
			}

		/// <summary>
		///     Function to user log-in.
		/// </summary>
		/// <returns> Boolean </returns>
		/// <param name="UserID"> User identification name </param>
		/// <param name="Password"> User password </param>
		internal bool LoginUser ( string UserID , string Password )
			{
			try
				{
				// The lookup is by UserID only, and the first matching row decides.
				string StrCmd = "SELECT * FROM [Users] WHERE [UserID]=?" ;
				OdbcCommand QUser = new OdbcCommand ( StrCmd , DataBaseConnection ) ;
				QUser.Parameters.AddWithValue ( "@UserID" , UserID ?? "" ) ;
				OdbcDataReader RUser = QUser.ExecuteReader ( ) ;

				if ( ! RUser.Read ( ) )
					{
					// An unknown UserID is logged against InvalidUserIndex with a comment text
					// from StringDecoder; nothing is written while that index is -1.
					bool AddActionWorked = AddActionToDataBase (
						DataBaseActions.ActionLoginFailed , InvalidUserIndex ,
						StringDecoder.GetString ( 3747 ) , -1 , "" , "" ) ;

					DialogResult res = MessageBox.Show (
						CFRSettingsFile.DatPassSettings.GetString ( "InvalidUserIdOrPassword" ) ,
						ProductName ) ;
					return false ;
					}

				// Minimum lengths are read from the user's row through column names that
				// StringDecoder supplies.
				int UserIDMinLength = ( int ) RUser [ StringDecoder.GetString ( 3591 ) ] ;
				int PasswordMinLength = ( int ) RUser [ StringDecoder.GetString ( 3618 ) ] ;
				string PasswordTextDB = ( string ) RUser [ "Password" ] ;

				DateTime PasswordLastUpdatedTime ;

				string PasswordText ;
				// An empty stored password forces a new one through ChangePasswordForm before the
				// login can continue; the typed password is not checked in this case.
				if ( PasswordTextDB == "" )
					{
					PasswordText = "" ;

					DialogResult res = MessageBox.Show (
						CFRSettingsFile.DatPassSettings.GetString (
							"ForThisUserIDInvalidPass" ) , ProductName ) ;

					ChangePasswordForm ChangePassword = new ChangePasswordForm (
						this , PasswordMinLength , "" ) ;
					// The new password is saved by UserID with a fresh LastUpdated; Cancel ends
					// the login.
					if ( ChangePassword.ShowDialog ( ) == DialogResult.OK )
						{
						PasswordText = ChangePassword.GetNewPassword ( ) ;

						StrCmd = "UPDATE [Users] SET [Password]=?" +
								 ", [LastUpdated]='" + DateTime.Now.ToString ( "M/d/yyyy H:m:ss tt" ) +
								 "' WHERE [UserID]=?" ;
						OdbcCommand QNewUser = new OdbcCommand ( StrCmd ,
							DataBaseConnection ) ;
						QNewUser.Parameters.AddWithValue ( "@Password" , PasswordText ?? "" ) ;
						QNewUser.Parameters.AddWithValue ( "@UserID" , UserID ?? "" ) ;
						int recordsAffected = QNewUser.ExecuteNonQuery ( ) ;
						}
					else
						return false ;
					}
				else
					{
					PasswordText = ( string ) RUser [ "Password" ] ;
					// Exact, case-sensitive comparison with the stored text.
					if ( PasswordText != Password )
						{
						// The failure is logged, then the same generic message as for an unknown
						// ID is shown.
						bool AddActionWorked = AddActionToDataBase (
							DataBaseActions.ActionLoginFailed , InvalidUserIndex , "nvalid Password , UserID is valid" , -1 , "" , "" ) ;

						DialogResult res = MessageBox.Show (
							CFRSettingsFile.DatPassSettings.GetString (
								"InvalidUserIdOrPassword" ) , ProductName ) ;
						return false ;
						}
					}

				// Inactive users are refused only after the password check, again with the generic
				// message.
				bool Actived = ( bool ) RUser [ "IsActive" ] ;
				if ( ! Actived )
					{
					bool AddActionWorked = AddActionToDataBase (
						DataBaseActions.ActionLoginFailed , InvalidUserIndex ,
						"The user is inactive." , -1 , "" , "" ) ;

					DialogResult res = MessageBox.Show (
						CFRSettingsFile.DatPassSettings.GetString ( "InvalidUserIdOrPassword" ) ,
						ProductName ) ;
					return false ;
					}

				// The group row supplies the privilege string; a missing group ends the login
				// without a message.
				int UGroupIndex = ( int ) RUser [ "GroupIndex" ] ;
				string UGIndex = "SELECT * FROM [UserGroups] WHERE [GroupIndex]=" +
								 UGroupIndex ;
				OdbcCommand QUserGroup = new OdbcCommand ( UGIndex , DataBaseConnection ) ;
				OdbcDataReader RUserGroup = QUserGroup.ExecuteReader ( ) ;

				if ( ! RUserGroup.Read ( ) )
					return false ;

				// UserIndex, name and privileges are assigned here, before the length and expiry
				// checks, so a later false return leaves them holding this user's values.
				PasswordLastUpdatedTime = ( DateTime ) RUser [ "LastUpdated" ] ;
				UserPrivilegesStr = ( string ) RUserGroup [ "Privileges" ] ;
				// The timeout is stored in minutes and turned into seconds for the per-second tick
				// count, e.g. 15 becomes 900.
				InactivityTimeOutInMinutes = ( int ) RUser [ "InactivityTimeout" ] ;
				InactivityTimeOutInSeconds = InactivityTimeOutInMinutes * 60 ;

				UserIndex = ( int ) RUser [ "UserIndex" ] ; // user  index
				UsersName = ( string ) RUser [ "UserName" ] ;
				string UserGroupText = ( string ) RUserGroup [ "GroupName" ] ;

				// The stored UserID, read through a StringDecoder column name, is checked against
				// its minimum length just like the password.
				string UserIDTextDB = ( string ) RUser [ StringDecoder.GetString ( 4240 ) ] ;

				// Three branches: short ID only, short password only, or both; each shows its own
				// message and forces NewUserLoginForm, which can change both ID and password.
				// Cancel ends the login.
				if ( UserIDTextDB.Length < UserIDMinLength &&
					 PasswordText.Length >= PasswordMinLength )
					{
					DialogResult res = MessageBox.Show (
						CFRSettingsFile.DatPassSettings.GetString (
							"InvalidPasswordInDatabaseRes" ) + " " + UserIDMinLength +
						" " + CFRSettingsFile.DatPassSettings.GetString (
							"CharactersPleaseChangePasswordNow" ) , ProductName ) ;

					NewUserLoginForm ForceChangePassword = new NewUserLoginForm (
						this , UserID , UserIDMinLength , PasswordMinLength ) ;

					if ( ForceChangePassword.ShowDialog ( ) == DialogResult.OK )
						{
						PasswordText = ForceChangePassword.GetNewPassword ( ) ;
						// Resetting the update time here keeps the expiry check below from firing
						// for the password just set.
						PasswordLastUpdatedTime = DateTime.Now ;

						// Both the ID and the password are replaced; the row is found by the old
						// UserID, which must stay the third parameter.
						string StrCommand = "UPDATE [Users] SET [UserID]=?, [Password]=?" +
											", [LastUpdated]='" + PasswordLastUpdatedTime.ToString (
												"M/d/yyyy H:m:ss tt" ) + "' WHERE [UserID]=?" ;

						OdbcCommand QUpdateUsers = new OdbcCommand ( StrCommand ,
							DataBaseConnection ) ;
						QUpdateUsers.Parameters.AddWithValue ( "@NewUserID" ,
							ForceChangePassword.GetNewUserID ( ) ?? "" ) ;
						QUpdateUsers.Parameters.AddWithValue ( "@Password" , PasswordText ?? "" ) ;
						QUpdateUsers.Parameters.AddWithValue ( "@UserID" , UserID ?? "" ) ;
						int recordsAffected = QUpdateUsers.ExecuteNonQuery ( ) ;
						}
					else
						return false ;
					}
				else if ( UserIDTextDB.Length >= UserIDMinLength &&
						  PasswordText.Length < PasswordMinLength )
					{
					// Same flow as the branch above; only the message differs.
					DialogResult res = MessageBox.Show (
						CFRSettingsFile.DatPassSettings.GetString (
							"InvalidPasswordInDatabaseForce" ) + " " + PasswordMinLength +
						" " + CFRSettingsFile.DatPassSettings.GetString (
							"CharactersPleaseChangePasswordNow" ) , ProductName ) ;

					NewUserLoginForm ForceChangePassword = new NewUserLoginForm (
						this , UserID , UserIDMinLength , PasswordMinLength ) ;

					if ( ForceChangePassword.ShowDialog ( ) == DialogResult.OK )
						{
						PasswordText = ForceChangePassword.GetNewPassword ( ) ;
						PasswordLastUpdatedTime = DateTime.Now ;

						string StrCommand = "UPDATE [Users] SET [UserID]=?, [Password]=?" +
											", [LastUpdated]='" + PasswordLastUpdatedTime.ToString (
												"M/d/yyyy H:m:ss tt" ) + "' WHERE [UserID]=?" ;

						OdbcCommand QUpdateUsers = new OdbcCommand ( StrCommand ,
							DataBaseConnection ) ;
						QUpdateUsers.Parameters.AddWithValue ( "@NewUserID" ,
							ForceChangePassword.GetNewUserID ( ) ?? "" ) ;
						QUpdateUsers.Parameters.AddWithValue ( "@Password" , PasswordText ?? "" ) ;
						QUpdateUsers.Parameters.AddWithValue ( "@UserID" , UserID ?? "" ) ;
						int recordsAffected = QUpdateUsers.ExecuteNonQuery ( ) ;
						}
					else
						return false ;
					}
				else if ( UserIDTextDB.Length < UserIDMinLength &&
						  PasswordText.Length < PasswordMinLength )
					{
					// Same flow again, with a message naming both minimum lengths.
					MessageBox.Show (
						CFRSettingsFile.DatPassSettings.GetString (
							"InvalidPasswordInDatabase" ) + " " + UserIDMinLength +
						" " + CFRSettingsFile.DatPassSettings.GetString (
							"CharactersAndMustBebetween" ) + " " + PasswordMinLength +
						" " + CFRSettingsFile.DatPassSettings.GetString (
							"CharactersPleaseChangePasswordNow" ) , ProductName ) ;

					NewUserLoginForm ForceChangePassword = new NewUserLoginForm (
						this , UserID , UserIDMinLength , PasswordMinLength ) ;

					if ( ForceChangePassword.ShowDialog ( ) == DialogResult.OK )
						{
						PasswordText = ForceChangePassword.GetNewPassword ( ) ;
						PasswordLastUpdatedTime = DateTime.Now ;

						string StrCommand = "UPDATE [Users] SET [UserID]=?, [Password]=?" +
											", [LastUpdated]='" + PasswordLastUpdatedTime.ToString (
												"M/d/yyyy H:m:ss tt" ) + "' WHERE [UserID]=?" ;

						OdbcCommand QUpdateUsers = new OdbcCommand ( StrCommand ,
							DataBaseConnection ) ;
						QUpdateUsers.Parameters.AddWithValue ( "@NewUserID" ,
							ForceChangePassword.GetNewUserID ( ) ?? "" ) ;
						QUpdateUsers.Parameters.AddWithValue ( "@Password" , PasswordText ?? "" ) ;
						QUpdateUsers.Parameters.AddWithValue ( "@UserID" , UserID ?? "" ) ;
						int recordsAffected = QUpdateUsers.ExecuteNonQuery ( ) ;
						}
					else
						return false ;
					}

				DateTime TimeNow = DateTime.Now ;

				TimeSpan Timediff = TimeNow - PasswordLastUpdatedTime ;

				// ExpiryPeriod is in days and converted to minutes, e.g. 90 days is 129600
				// minutes; a password older than that must be changed before the login completes.
				if ( Timediff.TotalMinutes >
					 ( int ) RUser [ "ExpiryPeriod" ] * 24 * 60 )
					{
					DialogResult res = MessageBox.Show (
						CFRSettingsFile.DatPassSettings.GetString (
							"PasswordExceededExpiryPeriodChangePassword" ) , ProductName ) ;

					string NewPassword = "" ;
					// The current password is handed to the form; Cancel ends the login.
					ChangePasswordForm ChangePassword = new ChangePasswordForm (
						this , PasswordMinLength , PasswordText ) ;

					if ( ChangePassword.ShowDialog ( ) == DialogResult.OK )
						{
						NewPassword = ChangePassword.GetNewPassword ( ) ;

						StrCmd = "UPDATE [Users] SET [Password]=?" +
								 ", [LastUpdated]='" + DateTime.Now.ToString ( "M/d/yyyy H:m:ss tt" ) +
								 "' WHERE [UserID]=?" ;
						OdbcCommand QNewUser = new OdbcCommand ( StrCmd ,
							DataBaseConnection ) ;
						QNewUser.Parameters.AddWithValue ( "@Password" , NewPassword ?? "" ) ;
						QNewUser.Parameters.AddWithValue ( "@UserID" , UserID ?? "" ) ;
						int recordsAffected = QNewUser.ExecuteNonQuery ( ) ;
						}
					else
						return false ;
					}

				// Application index 1 additionally requires PrivilegeUserAdmin.
				if ( ApplicationIndex == 1 )
					{
					if ( ! UserHasPrivilege ( DataBasePrivileges.PrivilegeUserAdmin ) )
						{
						bool AddActionWorked = AddActionToDataBase (
							DataBaseActions.ActionLoginFailed , UserIndex ,
							"user  does not have privilege to login" , -1 , "" , "" ) ;

						DialogResult res = MessageBox.Show (
							CFRSettingsFile.DatPassSettings.GetString (
								"UserDoesNotHavePrivilegeToRun_Program" ) , ProductName ) ;
						return false ;
						}
					}

				// Success is logged under the user just assigned to UserIndex.
				bool AddActionWorked2 = AddActionToDataBase (
					DataBaseActions.ActionLoginSuccessful , UserIndex , "" , -1 , "" , "" ) ;

				// A timeout of zero minutes disables idle checking for this user.
				if ( InactivityTimeOutInMinutes > 0 )
					StartInactivityCheck ( ) ;
				}
			catch ( Exception err )
				{
				// Exceptions, such as a null column failing a cast, are shown and reported as
				// failure.
				DialogResult res = MessageBox.Show ( err.Message , ProductName ) ;
				return false ;
				}

			return true ;
			}

		/// <summary>
		/// True when at least one row has this UserID; query errors reach the caller.
		/// </summary>
		internal bool UserExists ( string UserID )
			{
			string StrCmd = "SELECT * FROM [Users] WHERE [UserID]=?" ;
			OdbcCommand QUser = new OdbcCommand ( StrCmd , DataBaseConnection ) ;
			QUser.Parameters.AddWithValue ( "@UserID" , UserID ?? "" ) ;
			OdbcDataReader RUser = QUser.ExecuteReader ( ) ;

			return RUser.Read ( ) ;
			}

		/// <summary>
		/// Returns whole seconds since the last keyboard or mouse input, e.g. TickCount 125000 and
		/// dwTime 120500 give 4500 ms, which is 4 seconds.
		/// </summary>
		private static uint GetLastInputTime ( )
			{
			uint IdleTime = 0 ;
			LASTINPUTINFO LastInputInfo = new LASTINPUTINFO ( ) ;
			// GetLastInputInfo requires cbSize to be filled before the call.
			LastInputInfo.cbSize = Marshal.SizeOf ( LastInputInfo ) ;
			LastInputInfo.dwTime = 0 ;

			int EnvTickCount = Environment.TickCount ;

			// If the call fails, IdleTime stays 0, which the tick treats as recent input.
			if ( GetLastInputInfo ( ref LastInputInfo ) )
				{
				UInt32 LastInputTick = LastInputInfo.dwTime ;

				IdleTime = ( uint ) ( EnvTickCount - LastInputTick ) ;
				}
			return ( ( IdleTime > 0 ) ? ( IdleTime / 1000 ) : 0 ) ;
			}

		private void InactivityTimer_Tick ( object stateInfo )
			{
			// Skips the tick while an earlier one is still running its re-login loop.
			if ( CheckingUserLogInDueToInactivity )
				return ;

			CheckingUserLogInDueToInactivity = true ;

			// With no active form in this application, every tick counts as idle whatever the
			// input; otherwise input within the last 2 seconds resets the count.
			if ( Form.ActiveForm == null )
				InactivityTimerCounter++ ;
			else if ( GetLastInputTime ( ) < 2 )
				InactivityTimerCounter = 0 ;
			else
				InactivityTimerCounter++ ;

			// Each tick is about one second, so the count reaches the limit after that many idle
			// seconds, e.g. 300 for a 5-minute timeout; LoginUser starts the check only for a
			// positive timeout.
			if ( InactivityTimerCounter >= InactivityTimeOutInSeconds )
				{
				// The timer is stopped before the host is told and the login dialog is shown.
				EndInactivityCheck ( ) ;

				SoftwareTimedOutAux ( true ) ;

				bool UserLoggedin ;
				// Blocks this thread-pool thread until CheckUserLogin returns true; the timer
				// stays stopped unless StartInactivityCheck runs meanwhile.
				do
					{
					UserLoggedin = CheckUserLogin ( false ) ;
					} while ( ! UserLoggedin ) ;
				}

			CheckingUserLogInDueToInactivity = false ;
			}

		private void SoftwareTimedOutAux ( bool TimedOut )
			{
			if ( SoftwareTimedOut != null )
				SoftwareTimedOut ( TimedOut ) ;
			}

		private void StartInactivityCheck ( )
			{
			// Stops the timer before the counter is cleared, then restarts it with due time 0, so
			// the first tick runs at once and then every 1000 ms.
			bool TimerStoped = InactivityTimer.Change ( Timeout.Infinite , Timeout.Infinite ) ;

			InactivityTimerCounter = 0 ;

			bool TimerStarted = InactivityTimer.Change ( 0 , 1000 ) ;
			}

		private void EndInactivityCheck ( )
			{
			InactivityTimerCounter = 0 ;

			InactivityTimer.Change ( Timeout.Infinite , Timeout.Infinite ) ;
			}

		internal void LogOff ( )
			{
			// Stops idle checking, logs the log-off under the outgoing user, then repeats the
			// login dialog until CheckUserLogin returns true.
			EndInactivityCheck ( ) ;

			bool AddActionWorked = AddActionToDataBase ( DataBaseActions.ActionLogOff ) ;

			bool UserLoggedin ;
			do
				{
				UserLoggedin = CheckUserLogin ( false ) ;
				} while ( ! UserLoggedin ) ;
			}

		#region AddActionToDataBase

		/// <summary>
		///     Function to add an action to the data base.
		/// </summary>
		/// <returns> Boolean </returns>
		/// <param name="DataBaseAction"> Action to perform </param>
		internal bool AddActionToDataBase ( DataBaseActions DataBaseAction )
			{
			// Uses the logged-in user and leaves every optional column out.
			return AddActionToDataBase ( DataBaseAction , UserIndex , "" , -1 , "" , "" ) ;
			}

		/// <summary>
		///     Function to reset the user parameters.
		/// </summary>
		internal void ResetUser ( )
			{
			// Falls back to InvalidUserIndex, so actions logged afterwards are attributed to the
			// invalid-user row, or not logged while it is -1; the empty privilege string makes
			// UserHasPrivilege false for every privilege.
			UserIndex = InvalidUserIndex ;
			UsersName = "" ;
			UserPrivilegesStr = "" ;
			}

		/// <summary>
		///     Function to add an action to the data base and return if it worked.
		/// </summary>
		/// <returns> Boolean </returns>
		/// <param name="DataBaseAction"> Data action to add </param>
		/// <param name="Reason"> Action reason string </param>
		/// <param name="LoggerSerialNumber"> Logger serial number on which the last action was
		///     executed. </param>
		/// <param name="FileName"> File name in which the data was recorded </param>
		/// <param name="Comment"> Comment of the action </param>
		internal bool AddActionToDataBase ( DataBaseActions DataBaseAction ,
			string Reason , long LoggerSerialNumber , string FileName , string Comment )
			{
			// Alarm on and off are logged under NoUserIndex, not under the logged-in user.
			if ( DataBaseAction == DataBaseActions.ActionAlarmOn ||
				 DataBaseAction == DataBaseActions.ActionAlarmOff )
				{
				bool AddAction = AddActionToDataBase ( DataBaseAction , NoUserIndex , Reason ,
					LoggerSerialNumber , FileName , Comment ) ;

				// The event is raised for alarm-on even when the insert failed or was refused.
				if ( DataBaseAction == DataBaseActions.ActionAlarmOn &&
					 AlarmWasAddedEvent != null )
					AlarmWasAddedEvent ( this , new EventArgs ( ) ) ;

				return AddAction ;
				}

			return AddActionToDataBase ( DataBaseAction , UserIndex , Reason ,
				LoggerSerialNumber , FileName , Comment ) ;
			}

		/// <summary>
		///     Function to add an action to the data base.
		/// </summary>
		/// <returns> Boolean </returns>
		/// <param name="DataBaseAction"> Action to add </param>
		/// <param name="UserIndex"> User index </param>
		/// <param name="Reason"> Action reason string </param>
		/// <param name="LoggerSerialNumber"> Logger serial number on which the last action was
		///     executed. </param>
		/// <param name="FileName"> File name in which the data was recorded </param>
		/// <param name="Comment"> Comment of the action </param>
		internal bool AddActionToDataBase ( DataBaseActions DataBaseAction ,
			long UserIndex , string Reason , long LoggerSerialNumber ,
			string FileName , string Comment )
			{
			// Refuses to write without an open connection or with a negative user index, such as
			// the -1 default of the system indexes.
			if ( DataBaseConnection == null ||
				 DataBaseConnection.State == ConnectionState.Closed ||
				 UserIndex < 0 )
				return false ;

			// EventLocation receives ApplicationIndex. Optional columns are appended here and
			// their values below in the same order: Comment, EventReason, SerialNumber, FileName;
			// an empty string or a serial of 0 or less leaves the column out.
			string StrCmd = "INSERT INTO [AuditTrail] ([UserIndex],[DateTimeLocal],[EventIndex],[EventLocation]" ;

			if ( Comment != "" )
				StrCmd += ",[Comment]" ;
			if ( Reason != "" )
				StrCmd += ",[EventReason]" ;
			if ( LoggerSerialNumber > 0 )
				StrCmd += ",[SerialNumber]" ;
			if ( FileName != "" )
				StrCmd += ",[FileName]" ;

			StrCmd += ")" ;
			StrCmd += " VALUES (" ;

			StrCmd += UserIndex + "," ;
			// The time is written as a quoted M/d/yyyy H:m:ss tt literal.
			StrCmd += "'" + DateTime.Now.ToString ( "M/d/yyyy H:m:ss tt" ) + "'," ;
			StrCmd += ( int ) DataBaseAction + "," ;
			StrCmd += ApplicationIndex ;

			OdbcCommand QPerformedAction = new OdbcCommand ( ) ;
			QPerformedAction.Connection = DataBaseConnection ;

			// Comment, Reason and FileName go in as positional ? parameters added in placeholder
			// order, while the serial is inlined as a quoted number. Example: Comment "A", Reason
			// "", serial 123 and FileName "" give columns ending [Comment],[SerialNumber] and
			// values ending ?,'123' with one parameter.
			if ( Comment != "" )
				{
				StrCmd += ",?" ;
				QPerformedAction.Parameters.AddWithValue ( "@Comment" , Comment ?? "" ) ;
				}
			if ( Reason != "" )
				{
				StrCmd += ",?" ;
				QPerformedAction.Parameters.AddWithValue ( "@EventReason" , Reason ?? "" ) ;
				}
			if ( LoggerSerialNumber > 0 )
				StrCmd += ",'" + LoggerSerialNumber + "'" ;
			if ( FileName != "" )
				{
				StrCmd += ",?" ;
				QPerformedAction.Parameters.AddWithValue ( "@FileName" , FileName ?? "" ) ;
				}

			StrCmd += ")" ;

			QPerformedAction.CommandText = StrCmd ;
			// True only when exactly one row was inserted; driver errors reach the caller.
			return ( QPerformedAction.ExecuteNonQuery ( ) == 1 ) ;
			}

		#endregion

		/// <summary>
		///     Function to check if the user has a privilege.
		/// </summary>
		/// <returns> Boolean. </returns>
		/// <param name="DataBasePrivilege"> Privilege to check. </param>
		internal bool UserHasPrivilege ( DataBasePrivileges DataBasePrivilege )
			{
			// Example: the privilege string "0110" grants indexes 1 and 2; index 4 is refused
			// because the string has only 4 characters.
			int PrivilegeIndex = ( int ) DataBasePrivilege ;
			// Needs UserPrivilegesStr set by LoginUser or ResetUser; a null string throws here.
			if ( UserPrivilegesStr.Length <= PrivilegeIndex )
				return false ;
			return UserPrivilegesStr [ PrivilegeIndex ] == '1' ;
			}

		/// <summary>
		///     Function to execute stored data base commands one after the other.
		/// </summary>
		/// <param name="CommandStringIds"> Identifiers of the stored command texts </param>
		private void ExecuteStoredCommands ( params int [ ] CommandStringIds )
			{
			// Each id is turned into command text by StringDecoder and run in the given order; the
			// first failing command throws and the rest are not run.
			foreach ( int CommandStringId in CommandStringIds )
				{
				OdbcCommand QCommand = new OdbcCommand (
					StringDecoder.GetString ( CommandStringId ) , DataBaseConnection ) ;
				QCommand.ExecuteNonQuery ( ) ;
				}
			}

		/// <summary>
		///     Function to extend the privileges string of a user group.
		/// </summary>
		/// <param name="SelectCommand"> Command selecting the user group </param>
		/// <param name="KeptLength"> Number of existing privileges kept </param>
		/// <param name="PaddedLength"> Length to pad the kept privileges to with zeros </param>
		/// <param name="AddedPrivileges"> Privileges appended at the end </param>
		/// <param name="UpdateCondition"> Remainder of the update command </param>
		private void ExtendGroupPrivileges ( string SelectCommand , int KeptLength ,
			int PaddedLength , string AddedPrivileges , string UpdateCondition )
			{
			OdbcCommand QUserGroups = new OdbcCommand ( SelectCommand , DataBaseConnection ) ;
			OdbcDataReader RUserGroups = QUserGroups.ExecuteReader ( ) ;

			// Only the first selected row is read; with no row nothing is updated.
			if ( ! RUserGroups.Read ( ) )
				return ;

			string Str = ( string ) RUserGroups [ "Privileges" ] ;
			// A string shorter than KeptLength is first filled with '1' characters, granting the
			// positions it lacked.
			if ( Str.Length < KeptLength )
				Str += new String ( '1' , KeptLength - Str.Length ) ;

			// Example: "1101" with KeptLength 6, PaddedLength 8 and AddedPrivileges "11" becomes
			// "110111", then "11011100", then "1101110011".
			string NewStr = Str.Substring ( 0 , KeptLength ).PadRight ( PaddedLength , '0' ) +
							AddedPrivileges ;

			// The SET value opens a quote that UpdateCondition has to close, together with any
			// WHERE clause; the new string is written inline.
			string StrCmd = "UPDATE [UserGroups] SET [Privileges] = '" + NewStr + UpdateCondition ;
			OdbcCommand QDataBaseUpdate = new OdbcCommand ( StrCmd , DataBaseConnection ) ;
			QDataBaseUpdate.ExecuteNonQuery ( ) ;
			}

		/// <summary>
		///     Function to update the data base.
		/// </summary>
		private void UpdateDataBase ( )
			{
			// Reads the single version row; an empty DataBase table skips every upgrade.
			string StrCmd = "SELECT * FROM [DataBase]" ;
			OdbcCommand QDataBase = new
				OdbcCommand ( StrCmd , DataBaseConnection ) ;
			OdbcDataReader RDataBase = QDataBase.ExecuteReader ( ) ;

			if ( ! RDataBase.Read ( ) ) // No records.
				return ;

			#region Update from earlier than 2005-02-28

			// The stamp drives a chain: each block matches one stamp, applies its changes and
			// moves DBLastUpdate to the next stamp, so an old file passes through every later
			// block in order within one call.
			DateTime DBLastUpdate = ( DateTime ) RDataBase [ "LastUpdate" ] ;

			// Adds two columns to the measurement tables and a LastUpdate column, then writes the
			// new stamp into the DataBase row.
			if ( DBLastUpdate.Date == new DateTime ( 2004 , 11 , 9 ) )
				{
				StrCmd = "ALTER TABLE [MetricsTable_4000] ADD [UTCTime] INT" ;
				OdbcCommand QMetricsTable_4000 = new OdbcCommand ( StrCmd , DataBaseConnection ) ;
				QMetricsTable_4000.ExecuteNonQuery ( ) ;

				StrCmd = "ALTER TABLE [MeasurementsTable_4000] ADD [RealUTCMSecs] INT" ;
				OdbcCommand QMeasurementsTable_4000 = new OdbcCommand ( StrCmd ,
					DataBaseConnection ) ;
				int res = QMeasurementsTable_4000.ExecuteNonQuery ( ) ;

				StrCmd = "ALTER TABLE [DataBase] ADD [LastUpdate] DATETIME" ;
				OdbcCommand QDBLastUpdate = new OdbcCommand ( StrCmd , DataBaseConnection ) ;
				QDBLastUpdate.ExecuteNonQuery ( ) ;
				StrCmd = "UPDATE [DataBase] SET [LastUpdate] = #2005/02/28 00:00:00#" ;
				QDBLastUpdate = new OdbcCommand ( StrCmd , DataBaseConnection ) ;
				int res2 = QDBLastUpdate.ExecuteNonQuery ( ) ;
				DBLastUpdate = new DateTime ( 2005 , 2 , 28 ) ;
				}

			#endregion Update from earlier than 2005-02-28


			#region Update from earlier than 2005-08-14

			// Runs three stored commands; this block writes no LastUpdate itself and only advances
			// the local stamp.
			if ( DBLastUpdate.Date == new DateTime ( 2005 , 2 , 28 ) )
				{
				ExecuteStoredCommands ( 5587 , 5745 , 5905 ) ;
				DBLastUpdate = new DateTime ( 2005 , 8 , 14 ) ;
				}

			#endregion Update from earlier than 2005-08-14


			#region Update from earlier than 2005-10-18

			// Stamp-only step: writes the next stamp into the DataBase row without other changes.
			if ( DBLastUpdate.Date == new DateTime ( 2005 , 8 , 14 ) )
				{
				StrCmd = "UPDATE [DataBase] SET [LastUpdate] = #2005/10/18 00:00:00#" ;
				OdbcCommand QDBLastUpdate = new OdbcCommand ( StrCmd , DataBaseConnection ) ;
				int res2 = QDBLastUpdate.ExecuteNonQuery ( ) ;
				DBLastUpdate = new DateTime ( 2005 , 10 , 18 ) ;
				}

			#endregion Update from earlier than 2005-10-18


			#region Update from earlier than 2007-03-28

			if ( DBLastUpdate.Date == new DateTime ( 2005 , 10 , 18 ) )
				{
				StrCmd = "UPDATE [DataBase] SET [LastUpdate] = #2007/03/28 00:00:00#" ;
				OdbcCommand QDBLastUpdate = new OdbcCommand ( StrCmd , DataBaseConnection ) ;
				int res2 = QDBLastUpdate.ExecuteNonQuery ( ) ;
				DBLastUpdate = new DateTime ( 2007 , 3 , 28 ) ;
				}

			#endregion Update from earlier than 2007-03-28


			#region Update from earlier than 2007-10-21

			if ( DBLastUpdate.Date == new DateTime ( 2007 , 3 , 28 ) )
				{
				StrCmd = "UPDATE [DataBase] SET [LastUpdate] = #2007/10/21 00:00:00#" ;
				OdbcCommand QDBLastUpdate = new OdbcCommand ( StrCmd , DataBaseConnection ) ;
				int res2 = QDBLastUpdate.ExecuteNonQuery ( ) ;
				DBLastUpdate = new DateTime ( 2007 , 10 , 21 ) ;
				}

			#endregion Update from earlier than 2007-10-21

			#region Update from earlier than 2009-01-29

			// One stored command; like the other ExecuteStoredCommands steps, this block advances
			// only the local stamp.
			if ( DBLastUpdate.Date == new DateTime ( 2007 , 10 , 21 ) )
				{
				ExecuteStoredCommands ( 6549 ) ;
				DBLastUpdate = new DateTime ( 2009 , 1 , 29 ) ;
				}

			#endregion Update from earlier than 2009-01-29

			#region Update from earlier than 2009-03-23

			// Runs stored commands, renames the groups to the product name plus Administrators or
			// Users, runs more stored commands, then extends the privilege strings of all groups,
			// then administrator groups, then the others, each keeping 25 positions.
			if ( DBLastUpdate.Date == new DateTime ( 2009 , 1 , 29 ) )
				{
				ExecuteStoredCommands ( 6685 , 6865 , 7031 , 7205 ) ;

				// ProductName is concatenated into the SQL text, so the new group names depend on
				// the application running the upgrade.
				StrCmd = "UPDATE [UserGroups] SET [GroupName] = '" + ProductName + " Administrators" +
						 "' WHERE [Administrators]=TRUE" ;
				OdbcCommand QUserGroupsName = new OdbcCommand ( StrCmd , DataBaseConnection ) ;
				int ifPERLIMSou = QUserGroupsName.ExecuteNonQuery ( ) ;

				StrCmd = "UPDATE [UserGroups] SET [GroupName] = '" + ProductName + " Users" +
						 "' WHERE [Administrators]=FALSE" ;
				QUserGroupsName = new OdbcCommand ( StrCmd , DataBaseConnection ) ;
				int ifPERLIMSou2 = QUserGroupsName.ExecuteNonQuery ( ) ;

				ExecuteStoredCommands ( 7611 , 7781 , 7949 , 8169 , 8355 , 8519 , 8685 ,
					8855 , 9015 , 9177 , 9343 , 9545 , 9751 , 9927 , 10125 ) ;

				// Each ExtendGroupPrivileges call works from the first row its SELECT returns; the
				// appended text and the rest of the UPDATE come from StringDecoder.
				ExtendGroupPrivileges ( "SELECT * FROM [UserGroups]" , 25 , 25 ,
					StringDecoder.GetString ( 10341 ) , StringDecoder.GetString ( 10519 ) ) ;
				ExtendGroupPrivileges ( "SELECT * FROM [UserGroups] WHERE [Administrators]=true" ,
					25 , 25 , StringDecoder.GetString ( 10655 ) ,
					StringDecoder.GetString ( 10756 ) ) ;
				ExtendGroupPrivileges ( "SELECT * FROM [UserGroups] WHERE [Administrators]=false" ,
					25 , 25 , StringDecoder.GetString ( 10892 ) ,
					StringDecoder.GetString ( 10993 ) ) ;

				DBLastUpdate = new DateTime ( 2009 , 3 , 23 ) ;
				}

			#endregion Update from earlier than 2009-03-23

			#region Update from earlier than 2009-05-11

			if ( DBLastUpdate.Date == new DateTime ( 2009 , 3 , 23 ) )
				{
				StrCmd = "UPDATE [DataBase] SET [LastUpdate] = #2009/05/11 00:00:00#" ;
				OdbcCommand QDBLastUpdate = new OdbcCommand ( StrCmd , DataBaseConnection ) ;
				int res2 = QDBLastUpdate.ExecuteNonQuery ( ) ;
				DBLastUpdate = new DateTime ( 2009 , 5 , 11 ) ;
				}

			#endregion Update from earlier than 2009-05-11

			#region Update from earlier than 2009-05-14

			if ( DBLastUpdate.Date == new DateTime ( 2009 , 5 , 11 ) )
				{
				ExecuteStoredCommands ( 11202 ) ;
				DBLastUpdate = new DateTime ( 2009 , 5 , 14 ) ;
				}

			#endregion Update from earlier than 2009-05-14

			#region Update from earlier than 2009-11-01

			// Same pattern as above, keeping 76 positions.
			if ( DBLastUpdate.Date == new DateTime ( 2009 , 5 , 14 ) )
				{
				ExecuteStoredCommands ( 11370 , 11566 , 11742 , 11910 , 12082 , 12250 ) ;

				ExtendGroupPrivileges ( "SELECT * FROM [UserGroups]" , 76 , 76 ,
					StringDecoder.GetString ( 12422 ) , StringDecoder.GetString ( 10519 ) ) ;
				ExtendGroupPrivileges ( "SELECT * FROM [UserGroups] WHERE [Administrators]=true" ,
					76 , 76 , StringDecoder.GetString ( 12431 ) ,
					StringDecoder.GetString ( 10756 ) ) ;
				ExtendGroupPrivileges ( "SELECT * FROM [UserGroups] WHERE [Administrators]=false" ,
					76 , 76 , StringDecoder.GetString ( 12431 ) ,
					StringDecoder.GetString ( 10993 ) ) ;

				DBLastUpdate = new DateTime ( 2009 , 11 , 1 ) ;
				}

			#endregion Update from earlier than 2009-11-01

			#region Update from earlier than 2010-02-11

			// A less-than test, unlike the equality tests above, so any stamp before the threshold
			// runs this block, including one just set by the block above; 80 positions are kept.
			if ( DBLastUpdate.Date < new DateTime ( 2010 , 2 , 10 ) )
				{
				ExecuteStoredCommands ( 12440 , 12598 , 12750 , 12926 ) ;

				ExtendGroupPrivileges ( "SELECT * FROM [UserGroups]" , 80 , 80 ,
					StringDecoder.GetString ( 12422 ) , StringDecoder.GetString ( 10519 ) ) ;
				ExtendGroupPrivileges ( "SELECT * FROM [UserGroups] WHERE [Administrators]=true" ,
					80 , 80 , StringDecoder.GetString ( 12431 ) ,
					StringDecoder.GetString ( 10756 ) ) ;
				ExtendGroupPrivileges ( "SELECT * FROM [UserGroups] WHERE [Administrators]=false" ,
					80 , 80 , StringDecoder.GetString ( 12431 ) ,
					StringDecoder.GetString ( 10993 ) ) ;

				DBLastUpdate = new DateTime ( 2010 , 2 , 11 ) ;
				}

			#endregion Update from earlier than 2010-02-11

			#region Update from earlier than 2011-09-01

			// Largest step: many stored commands, then privilege strings kept at 80 characters and
			// zero-padded to 100 before the new ones are appended, e.g. a 78-character string is
			// first filled to 80 with '1'.
			if ( DBLastUpdate.Date == new DateTime ( 2010 , 2 , 11 ) )
				{
				ExecuteStoredCommands ( 13130 , 13270 , 13432 , 13596 , 13754 , 13914 ,
					14052 , 14190 , 14382 , 14574 , 14756 , 14970 , 15158 , 15332 , 15524 ,
					15710 , 15894 , 16082 , 16272 , 16484 , 16694 , 16874 , 17058 , 17242 ,
					17418 , 17630 , 17800 , 17976 , 18144 , 18316 , 18512 , 18712 , 18908 ,
					19098 , 19290 , 19476 , 19702 , 19872 , 20040 , 20200 , 20364 , 20522 ) ;

				ExtendGroupPrivileges ( "SELECT * FROM [UserGroups]" , 80 , 100 ,
					StringDecoder.GetString ( 20678 ) , StringDecoder.GetString ( 10519 ) ) ;
				ExtendGroupPrivileges ( "SELECT * FROM [UserGroups] WHERE [Administrators]=true" ,
					80 , 100 , StringDecoder.GetString ( 20814 ) ,
					StringDecoder.GetString ( 10756 ) ) ;
				ExtendGroupPrivileges ( "SELECT * FROM [UserGroups] WHERE [Administrators]=false" ,
					80 , 100 , StringDecoder.GetString ( 20950 ) ,
					StringDecoder.GetString ( 10993 ) ) ;

				DBLastUpdate = new DateTime ( 2011 , 9 , 1 ) ;

				// Unlike the earlier steps, the stamp is written back with a command built from
				// two StringDecoder texts around the formatted timestamp.
				StrCmd = StringDecoder.GetString ( 21086 ) +
						 DBLastUpdate.ToString ( "M/d/yyyy H:m:ss tt" ) +
						 StringDecoder.GetString ( 21153 ) ;
				OdbcCommand QDBLastUpdate = new OdbcCommand ( StrCmd , DataBaseConnection ) ;
				int res2 = QDBLastUpdate.ExecuteNonQuery ( ) ;
				}

			#endregion Update from earlier than 2011-09-01
			}


		#endregion
		}
	}
