/*
 * Holds one named drum sound with its MIDI note and channel. Instances sort alphabetically by
 * name, ignoring case, so a kit's list of drums can be ordered by ArrayList sorting.
 */
using System;

namespace P3Tools.DrumSelection
{
	public class DrumDefinition: IComparable
	{
		private string mName = "";
		private byte   mMidiNote = 0x00;
		private byte   mMidiChannel = 0xFF;

		public DrumDefinition(string name, byte midiNote, byte midiChannel)
		{
			mName = name;
			mMidiNote = midiNote;
			mMidiChannel = midiChannel;
		}

		public string Name
		{
			get {return mName;}
			set	{mName = value;}
		}

		public byte MidiNote
		{
			get {return mMidiNote;}
			set	{mMidiNote = value;}
		}

		public byte MidiChannel
		{
			get {return mMidiChannel;}
			set	{mMidiChannel = value;}
		}

		public override string ToString()
		{
			return mName;
		}

		/// <exclude/>
		public virtual int CompareTo(object value)
		{
			// A null argument or one of another type places this item after it. Otherwise both
			// names are lowercased before comparing.
			int result = 1;

			if ((value != null) && (value.GetType() == this.GetType()))
				result = this.mName.ToLower().CompareTo(((DrumDefinition)value).Name.ToLower());

			return result;
		}
	}
}
