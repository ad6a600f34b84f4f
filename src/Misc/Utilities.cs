using System;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using SourceLibrary;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Drawing.Printing;
using System.Windows.Forms.VisualStyles;
using System.Drawing.Drawing2D;
using Multimedia.Midi;

using P3Tools.P3;

namespace P3Tools.Misc
{
	public class Utilities
	{
		private Utilities()
		{
		}

		// wait for some milliseconds
		public static void DelayForMSecs(double p_Msecs)
		{
			// delay for requested msecs
			DateTime startTime =	DateTime.Now;
			TimeSpan timeSpan =	DateTime.Now - startTime;
			while( timeSpan.TotalMilliseconds < p_Msecs )
				timeSpan = DateTime.Now - startTime;
		}

		// helper to construct mask values by using 1's and 0's
		// read from left to right eg: ByteMask( "0110" ) = 6
		public static Byte ByteMask( String Mask )
		{
			// add 8 0's
			String MaskString = "00000000" + Mask;
			// use 8 rightmost
			MaskString = MaskString.Substring( MaskString.Length - 8, 8 );

			// construct byte value
			int returnValue = 0;
			for( int i = 0; i < MaskString.Length; i++ )
			{
				returnValue <<= 1;
				if( MaskString[ i ] == '1' ) returnValue++;
			}

			return ( Byte ) returnValue;
		}

		// returns the nibble as isolated by the mask,  nothing special just +5 as 5
		public static Byte GetValueInByte(Byte Byte, Byte PositionMask)
		{
			Byte value = (Byte) (Byte & PositionMask) ;
			for(Byte maskMod = PositionMask ; (maskMod & 1) == 0; value >>= 1) maskMod >>= 1;
		
			return value;
		}


		//Takes an original, clears the bits covered in PositionMask with 0's then replaces each 0 with the proper bit use to represent as a value
		// Example: Byte 1010 = 10  .  Mask 0011 takes the rightmost 2 bits. ToThisValue = 01 = 1
		// Byte becomes  1001 = 9
		public static Byte SetValueInByte(Byte Byte, Byte PositionMask, Byte ToThisValue)
		{
			Byte mask = PositionMask;
			Byte value = ToThisValue;
			Byte returnValue = Byte;

			while(( mask & 1) == 0) {
				mask >>= 1;
				value <<= 1;
			}
			value &= PositionMask;
			returnValue &= (Byte) ~PositionMask;
			returnValue |= value;

			return returnValue;
		}

		// This function is used to set a configuration bit for example (1010 | 0001) = 1011
		public static Byte SetBitsInByte( Byte Byte, Byte Mask )
		{
			return ( Byte ) ( Byte | Mask );
		}

		// This function is used to clear a configuration bit for example (1010 & ~0010) = 1000
		public static Byte ClearBitsInByte( Byte Byte, Byte Mask )
		{
			return ( Byte ) ( Byte & ~Mask );
		}
		// Check if such a bit or more like bits are set  (1010 & 1000) = 1000  ->   true
		public static bool BitsInByteAreSet(Byte Byte, Byte Mask)
		{
			return ( ( Byte ) ( Byte & Mask ) == Mask );
		}

		// Check if any bit in the bitmask is set. Eg: (1010 & 1001) = 1000 -> true
		public static bool AnyBitsInByteAreSet(Byte Byte, Byte Mask)
		{
			return ( ( Byte ) ( Byte & Mask ) != 0 );
		}

		// Check if the bits are clear. Eg: (1010 & 0101) = 0000 -> true
		public static bool BitsInByteAreClear(Byte Byte, Byte Mask)
		{
			return ( ( Byte ) ( Byte & Mask ) == 0 );
		}

		//------------------------
		// General file functions
		//------------------------

		// returns file as a byte array
		public static byte[] GetFileAsByteArray(string p_FilePath)
		{
			FileStream stream = new FileStream(p_FilePath,FileMode.Open,FileAccess.Read);
			BinaryReader reader = new BinaryReader(stream);
			byte[] arr = reader.ReadBytes((int)stream.Length);

			reader.Close();
			stream.Close();

			return arr;
		}

		// writes a byte array to a file
		public static void WriteByteArrayAsFile(string p_FilePath, byte[] p_ArrayToWrite)
		{
			using(BinaryWriter writer = new BinaryWriter(File.Open(p_FilePath, FileMode.Create)))
				writer.Write( p_ArrayToWrite );
		}

		// appends a byte array to a file
		public static void AppendByteArrayToFile(string p_FilePath, byte[] p_ArrayToWrite)
		{
			using(BinaryWriter writer = new BinaryWriter(File.Open(p_FilePath, FileMode.Append)))
				writer.Write( p_ArrayToWrite );
		}
		
		// the sp3 files are simple text files.  Each sysex item is preceeded with a single line containing a sysex name
		// the SysexName
		// the SysexHeaderLine
		// the SysexDataLine
		//
		// This function simply appends a string to a file.
		// If it does not exist, a new file containing a header line is created
		// The header line is not visible to the user
		public static void AppendStringToSP3File(string p_FilePath, string p_String)
		{
			// check if file exists
			if (!File.Exists(p_FilePath))
			{
				using (StreamWriter sw = File.CreateText(p_FilePath))
				{
					sw.WriteLine("Evvalio P3 Data file,1.01,DO NOT EDIT");
					sw.Flush();
					sw.Close();
				}
			}

			using (StreamWriter sw1 = File.AppendText(p_FilePath))
			{
				sw1.WriteLine(p_String);
				sw1.Flush();
				sw1.Close();
			}
		}

		// appends a sysex message to particular sp3 file as a line of text which is the sysex "built in" string
		public static void AppendSysExToSP3File(string p_FilePath, SysExMessage p_SysEx)
		{
			// append string to file, if the string is not empty
			if (p_SysEx!=null) AppendStringToSP3File(p_FilePath,MidiUtilities.SysExAsString(p_SysEx));
		}

		// appends an item's name and its data sysex message string to a particular sp3 file
		// the format is sysex name, sysex data line, sysex name, sysex data line etc..
		public static void AppendP3BasicItemToSP3File(string p_FilePath, P3BasicItem p_P3BasicItem)
		{
			// if item contains data, then proceed
			if (p_P3BasicItem.DataSysEx != null)
			{
				// write sysex name
				AppendStringToSP3File(p_FilePath, p_P3BasicItem.Name);
				// write sysex data
				AppendSysExToSP3File(p_FilePath, p_P3BasicItem.DataSysEx);
			}

		}

		// append to a text file
		public static void AppendTextToFile(bool p_AppendEnabled, string p_FileToAppendTo, string p_StringToAppend)
		{
			// are we appending ?
			if (p_AppendEnabled && p_FileToAppendTo!="")
			{
				try
				{
					StreamWriter sw = File.AppendText(p_FileToAppendTo);
					sw.WriteLine(p_StringToAppend);
					sw.Close();
				}
				catch
				{
				}
			}
		}

		public static string GetExeDirectory()
		{
			//get the current executable
			string strEXEPath = "";
			strEXEPath = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath) + Path.DirectorySeparatorChar;
			strEXEPath = strEXEPath.Replace(Assembly.GetEntryAssembly().GetName().Name + ".exe", "");
			return strEXEPath;
		}
	}
}
