/*
 * Reads a binary logger data file into fields and parallel ArrayLists. The file is a run of
 * records, each an Int32 id, an Int32 length and a payload, and loadFile loops until the stream
 * position reaches its length, decoding each payload by id. Ids 0 and 100 to 119 fill settings
 * fields, id 200 appends one timestamp and three readings to the sample lists, and ids 201 to 203
 * are read as headers with no payload. The ID_ constants hold the same numbers the switch uses as
 * literals.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.IO;

namespace DataNetBase
{
	public class MobileDataFile
	{
		private static readonly int ID_FILE_VERSION = 0;

		// device specific settings       
		private static readonly int ID_SERIAL_NUMBER = 100;
		private static readonly int ID_LOGGER_TYPE = 101;

		// external sensor unit
		private static readonly int ID_EXTERNAL_SENSOR = 102;
		private static readonly int ID_EXTERNAL_UNIT_TYPE = 103;

		// active sensor type (external)
		private static readonly int ID_ACTIVE_SENSORS = 104;

		// alarm settings
		private static readonly int ID_TEMPERATURE_ALARM_ACTIVE = 105;
		private static readonly int ID_HUMIDITY_ALARM_ACTIVE = 106;
		private static readonly int ID_EXTERNAL_ALARM_ACTIVE = 107;
		private static readonly int ID_TEMPERATURE_ALARM_LOW = 108;
		private static readonly int ID_TEMPERATURE_ALARM_HIGH = 109;
		private static readonly int ID_HUMIDITY_ALARM_LOW = 110;
		private static readonly int ID_HUMIDITY_ALARM_HIGH = 111;
		private static readonly int ID_EXTERNAL_ALARM_LOW = 112;
		private static readonly int ID_EXTERNAL_ALARM_HIGH = 113;

		// data specific settings
		private static readonly int ID_INTERVAL = 114;
		private static readonly int ID_NUMBER_OF_SAMPLES = 115;

		// dew point settings
		private static readonly int ID_DEWPOINT_ALARM_ACTIVE = 116;
		private static readonly int ID_DEWPOINT_ALARM_LOW = 117;
		private static readonly int ID_DEWPOINT_ALARM_HIGH = 118;
		private static readonly int ID_COMMENT = 119;

		// data values
		private static readonly int ID_SAMPLE_TIME = 200;
		private static readonly int ID_TEMPERATURE_DATA = 201;
		private static readonly int ID_HUMIDITY_DATA = 202;
		private static readonly int ID_EXTERNAL_DATA = 203;

		/// <summary>
		/// Holds the length from the latest record header; only the two string records use it.
		/// </summary>
		private int length;
		private int fileVersion;
		private string serialNumber;
		private int loggerType;
		private int externalSensorType;
		private int externalUnitType;
		private bool temperatureActive;
		private bool humidityActive;
		private bool externalActive;
		private bool dewPointActive;
		private int interval;
		private int numberOfSamples;
		private string comment;

		private bool temperatureAlarmActive;
		private bool humidityAlarmActive;
		private bool externalAlarmActive;
		private bool dewPointlAlarmActive;

		private double temperatureAlarmLow;
		private double temperatureAlarmHigh;
		private double humidityAlarmLow;
		private double humidityAlarmHigh;
		private double externalAlarmLow;
		private double externalAlarmHigh;
		private double dewpointAlarmLow;
		private double dewPointAlarmHigh;

		public string SerialNumber
		{
			get{ return serialNumber; }
			set{ serialNumber = value; }
		}

		public int LoggerType
		{
			get{ return loggerType; }
			set{ loggerType = value; }
		}

		public bool TemperatureActive
		{
			get{ return temperatureActive; }
			set{ temperatureActive = value; }
		}

		public bool HumidityActive
		{
			get{ return humidityActive; }
			set{ humidityActive = value; }
		}

		public bool ExternalActive
		{
			get{ return externalActive; }
			set{ externalActive = value; }
		}

		public bool DewPointActive
		{
			get{ return dewPointActive; }
			set{ dewPointActive = value; }
		}

		public string Comment
		{
			get{ return comment;}
			set{ comment = value; }
		}

		/// <summary>
		/// Returned by loadFile on success; nothing in this class changes it from 0.
		/// </summary>
		int result = 0;

        public MobileDataFile()
		{
		}


		/// <summary>
		/// Parallel lists: index i in each comes from the same id-200 record. loadFile does not
		/// fill dewpointSamples.
		/// </summary>
		public ArrayList sampleTimeArray = new ArrayList();
        public ArrayList temperatureSamples = new ArrayList();
        public ArrayList humiditySamples = new ArrayList();
        public ArrayList externalSamples = new ArrayList();
        public ArrayList dewpointSamples = new ArrayList();

        /// <summary>
        /// Returns -1 when the file does not exist or when any read throws, for example a record
        /// cut short by end of file, and 0 otherwise. The lists are appended to and never cleared,
        /// so loading twice into one instance accumulates samples; fields set before a failure keep
        /// their values.
        /// </summary>
        public int loadFile( string filePath)
		{
			try
			{
				if( !File.Exists( filePath))
					return -1;

				 
				// FileShare.Read lets other readers open the same file while it is being read.
				using( BinaryReader dataBinaryReader = new BinaryReader( File.Open( filePath, FileMode.Open, FileAccess.Read, FileShare.Read)))
				{
				while( dataBinaryReader.BaseStream.Position < dataBinaryReader.BaseStream.Length)
				{
					// read header
					int id = dataBinaryReader.ReadInt32() ;
					// Each header is 8 bytes. For fixed-size records the payload size comes from
					// the type read, not from length, so every id in the file must be one of the
					// cases handled below.
					length = dataBinaryReader.ReadInt32() ;               

					switch( id)
					{
						// file info
						case 0:
							fileVersion = dataBinaryReader.ReadInt32();
							break;
					
						// Meta information
						case 100:
							// length is a character count; BinaryReader decodes with its default
							// UTF-8 encoding, so for plain ASCII it equals the byte count.
							char[] tempCharBuf = dataBinaryReader.ReadChars(length);
							string serialNumberStr = new string(tempCharBuf);
							serialNumber = serialNumberStr;
							break;
            
						case 101:
							loggerType = dataBinaryReader.ReadInt32() ;
							break;
            
						case 102:
							externalSensorType = dataBinaryReader.ReadInt32() ;
							break;
            
						case 103:
							externalUnitType = dataBinaryReader.ReadInt32() ;
							break;
            
						case 104:
							// Four consecutive flag bytes in this fixed order; only a byte equal
							// to 1 gives true.
							temperatureActive = ( dataBinaryReader.ReadSByte() == 1 ) ? true : false;
							humidityActive = ( dataBinaryReader.ReadSByte() == 1 ) ? true : false;
							externalActive = ( dataBinaryReader.ReadSByte() == 1 ) ? true : false;
							dewPointActive = ( dataBinaryReader.ReadSByte() == 1 ) ? true : false;
							break;
            
						case 105:
							temperatureAlarmActive = ( dataBinaryReader.ReadSByte() == 1 ) ? true : false;
							break;
            
						case 106:
							humidityAlarmActive = ( dataBinaryReader.ReadSByte() == 1 ) ? true : false;
							break;
							
						case 107:
							externalAlarmActive = ( dataBinaryReader.ReadSByte() == 1 ) ? true : false;
							break;
                    
						case 108:
							temperatureAlarmLow = dataBinaryReader.ReadDouble() ;
							break;
                    
						case 109:
							temperatureAlarmHigh = dataBinaryReader.ReadDouble() ;
							break;
                    
						case 110:
							humidityAlarmLow = dataBinaryReader.ReadDouble() ;
							break;

						case 111:
							humidityAlarmHigh = dataBinaryReader.ReadDouble() ;
							break;
                    
						case 112:
							externalAlarmLow = dataBinaryReader.ReadDouble() ;
							break;
                    
						case 113:
							externalAlarmHigh = dataBinaryReader.ReadDouble() ;
							break;
                    
						case 114:
							interval = dataBinaryReader.ReadInt32() ;
							break;
                    
						case 115:
							numberOfSamples = dataBinaryReader.ReadInt32() ;
							break;

						case 116:
							dewPointlAlarmActive =( dataBinaryReader.ReadSByte() == 1 ) ? true : false;
							break;
                    
						case 117:
							dewpointAlarmLow = dataBinaryReader.ReadDouble() ;
							break;
                    
						case 118:
							dewPointAlarmHigh = dataBinaryReader.ReadDouble() ;
							break;
                        case 119:
                            char[] tmpBuf = dataBinaryReader.ReadChars(length);
                            string tmpStr = new string(tmpBuf);
                            Comment = tmpStr;
                            break;
                    
						case 200:

							// A sample record is 30 bytes: six signed bytes for hour, minute,
							// second, day, month and year offset, then three doubles. A year byte
							// of 24 becomes 2024; the signed range allows 1872 to 2127.
							LoggerTime date = new LoggerTime() ;

							date.hour   = dataBinaryReader.ReadSByte();
							date.minute = dataBinaryReader.ReadSByte();
							date.second = dataBinaryReader.ReadSByte();
							date.day    = dataBinaryReader.ReadSByte();
							date.month  = dataBinaryReader.ReadSByte();
							date.year   = dataBinaryReader.ReadSByte() + 2000;

							// The three doubles go, in order, to the temperature, humidity and
							// external lists.
							double dt = dataBinaryReader.ReadDouble();
							double hx = dataBinaryReader.ReadDouble();
							double hy = dataBinaryReader.ReadDouble();


							sampleTimeArray.Add( date);
							temperatureSamples.Add( dt) ;
							humiditySamples.Add( hx);
							externalSamples.Add( hy);

							break;

						// These ids consume no payload bytes; the next header is read straight
						// after their header.
						case 201:
							break ;
            
						case 202:
							break ;
            
						case 203:
							break ;

					}				

				}
				}
			}
			catch( Exception e)
			{
				return -1;
			}

			return result;
		}



		public int saveToDataFile()
		{
			int result = 0;

			return result;
		}


	}

	/// <summary>
	/// Plain timestamp holder filled by loadFile; its values are stored as read, with no range
	/// checks.
	/// </summary>
	class LoggerTime
	{
		public int day;
		public int month;
		public int year;
		public int hour;
		public int minute;
		public int second;

		public LoggerTime()
		{
		}
	}
}
