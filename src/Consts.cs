/*
 * Holds fixed limits, file names and configuration key formats as constants, plus one lazily
 * created instance that carries the SysEx manufacturer id and a shared compressed-view flag. The
 * first read of Instance runs the private constructor, which fills ManufacturerId from the
 * executable's appSettings. The id then stays fixed for the life of the process unless a caller
 * writes into the returned array.
 */
using System.Windows.Forms;

using P3Tools.Misc;

namespace P3Tools {
	/// <summary>
	/// Description of Consts.
	/// </summary>
	public class Consts {

	public static Consts Instance
        {
			get {
				// The object is created on the first access only, and later calls return the same
				// object, so CompressedView and ManufacturerId are shared by every caller.
				if (inst == null) inst = new Consts();

				return inst;
        }
    }

    public const int UNKNOWN_MEMORY_OS_VERSION = -1;

    // System Exclusive
    public const byte SYSEX_MANUFACTURER_ID_BYTE1 = 0x00;
    public const byte SYSEX_MANUFACTURER_ID_BYTE2 = 0x20;
    public const byte SYSEX_MANUFACTURER_ID_BYTE3 = 0x5F;

    public const int NUM_OF_PHYSICAL_PATTERNS = 16;

    public const int NUM_OF_PHYSICAL_TRACKS = 8;

    public const int NUM_OF_PHYSICAL_BANKS = 3;


    public const int MAX_NUM_OF_LOGICAL_BANKS = 12;

    public const int NUM_OF_PARTANDPLAYLISTSPERBANK = 8;

    /// <summary>
    /// Equals MAX_NUM_OF_LOGICAL_BANKS times NUM_OF_PARTANDPLAYLISTSPERBANK, 12 × 8 = 96.
    /// </summary>
    public const int NUM_OF_PARTANDPLAYLISTS = 96;

    public const int PKT_ID_IDX_SYSEX = 6;

    public const int PKT_ID_IDX_BYTE = 7;

    public const int MAX_NAME_LENGTH = 64;

		#region File names
		public const string DefaultSP3	= "Default.sp3";
		public const string ResetSP3	= "Reset.sp3";

		public const string DefaultSYX	= "Default.syx";
		public const string ResetSYX	= "Reset.syx";
		#endregion
		#region Configuration keys
		public const string KEY_NUM_OF_P3	= "NumOfP3s";
		/// <summary>
		/// These keys hold a {0} placeholder, so String.Format(KEY_P3_NAME, 2) yields P3Name2.
		/// </summary>
		public const string KEY_P3_NAME		= "P3Name{0}";
		public const string KEY_P3_IN		= "P3In{0}";
		public const string KEY_P3_OUT		= "P3Out{0}";
		#endregion

        private Consts()
        {
            // Runs after the field initializers, so m_ManufacturerId already holds a three-byte
            // array when it is written.
            ReadInitialConfiguration();
        }

        // Reads the manufacturer id from the application settings, falling back to the defaults.
        private void ReadInitialConfiguration()
        {
            ConfigFileAccess configSource = new ConfigFileAccess("exe");

            try
            {
                ManufacturerId[0] = (byte) configSource.GetValue(configSource.NodeTagKey("appSettings", "add", "ManufacturerId1"), (byte) SYSEX_MANUFACTURER_ID_BYTE1, typeof(byte));
                ManufacturerId[1] = (byte) configSource.GetValue(configSource.NodeTagKey("appSettings", "add", "ManufacturerId2"), (byte) SYSEX_MANUFACTURER_ID_BYTE2, typeof(byte));
                ManufacturerId[2] = (byte) configSource.GetValue(configSource.NodeTagKey("appSettings", "add", "ManufacturerId3"), (byte) SYSEX_MANUFACTURER_ID_BYTE3, typeof(byte));
            }
            catch
            {
                // A failure on any of the three reads resets all three bytes, so the id is never a
                // mix of configured and default bytes.
                ManufacturerId[0] = SYSEX_MANUFACTURER_ID_BYTE1;
                ManufacturerId[1] = SYSEX_MANUFACTURER_ID_BYTE2;
                ManufacturerId[2] = SYSEX_MANUFACTURER_ID_BYTE3;
            }
        }
		static private Consts inst = null;

		 /// <summary>
		 /// Returns the stored array itself, so writes through it change the id for every later
		 /// user.
		 /// </summary>
		 public byte[] ManufacturerId {
			get { return m_ManufacturerId; }
		}

		private byte[] m_ManufacturerId = new byte[3];
		#region Compressed view
		private bool m_CompressedView = false;

        public bool CompressedView {
            get { return m_CompressedView; }
            set { m_CompressedView = value; }
        }

        #endregion
        public enum CopyTypeEnum {
			None,
			PartPlayList,
			Pattern,
			Track,
			Bank,
			All
		};
	}
}
