/*
 * Builds and caches the lists of value/description pairs that fill combo boxes, and moves
 * selections between those combos and plain values. One shared instance, created when the class is
 * first used, holds the lists. Each list is built the first time its property is read and the same
 * object is returned on every later read. The static helpers take any of these lists: FillCombo
 * loads one into a ComboBox and selects a value, and the two getters read the selection back as an
 * int or as the stored pair.
 */
using System;
using System.Collections;
using System.Resources;
using System.Windows.Forms;

namespace P3Tools.Misc
{
   /// <summary>
   /// A singleton class for building reusable screen lists etc.
   /// </summary>
   public sealed class ScreenUtilities
   {
      #region singleton 
      /// <summary>
      /// ScreenUtilities singleton instance
      /// </summary>
      private static ScreenUtilities instance = new ScreenUtilities();
      /// <summary>
      /// Gets the singleton instance
      /// </summary>
      public static ScreenUtilities Instance
      {
         get { return instance; }
      }
      /// <summary>
      /// Ensures our class cannot be constructed externally
      /// </summary>
      private ScreenUtilities()
      {
      }
      #endregion
      #region static methods & properties

      /// <summary>
      /// Clears the combo before adding, so refilling a combo never leaves old entries behind. The
      /// combo holds the ItemPlusDescription objects themselves, which is why the other helpers
      /// cast its entries back to that type. Selection runs last because it searches the entries
      /// that were just added.
      /// </summary>
      public static void FillCombo( ComboBox comboBox , ItemPlusDescriptionList list , object selectedItem )
      {
         comboBox.Items.Clear();
         foreach ( ItemPlusDescription item in list )
         {
            comboBox.Items.Add( item );
         }
         SelectComboItem( comboBox , selectedItem );
      }
      /// <summary>
      /// Matches on exact runtime type plus hash code, so a boxed int 9 matches an entry whose Item
      /// is int 9, but a long 9 or a string "9" never does. For int the hash code is the value
      /// itself, so the test is an exact value match. The loop does not stop at a hit, so when
      /// several entries match, the last one stays selected. When nothing matches, the current
      /// selection is left as it was. A null selectedItem, or an entry whose Item is null, throws
      /// on GetType.
      /// </summary>
      public static void SelectComboItem( ComboBox comboBox , object selectedItem)
      {
         foreach ( ItemPlusDescription item in comboBox.Items )
         {
            if ( item.Item.GetType() == selectedItem.GetType() && item.Item.GetHashCode() == selectedItem.GetHashCode() )
            {
               comboBox.SelectedItem = item;
            }
         }
      }
      /// <summary>
      /// Returns the stored Item, not the combo index, so for TimeBaseDescriptionList choosing "8"
      /// gives 9. When nothing is selected (SelectedIndex is -1) the result is 0, which cannot be
      /// told apart from an entry whose Item is 0. The unboxing cast throws InvalidCastException if
      /// the Item is not a boxed int.
      /// </summary>
      public static int GetSelectedComboItemAsInt( ComboBox comboBox )
      {
         int retVal = 0;
         if ( comboBox.SelectedIndex > -1 )
         {
            ItemPlusDescription ipd = ( ItemPlusDescription )comboBox.Items[ comboBox.SelectedIndex ];
            retVal = ( int )ipd.Item;
         }
         return retVal;
      }
      /// <summary>
      /// Returns null rather than throwing when nothing is selected, so callers must check for null
      /// before reading Item.
      /// </summary>
      public static ItemPlusDescription GetSelectedComboItem( ComboBox comboBox )
      {
         ItemPlusDescription retVal = null;
         if ( comboBox.SelectedIndex > -1 )
         {
            ItemPlusDescription ipd = ( ItemPlusDescription )comboBox.Items[ comboBox.SelectedIndex ];
            retVal = ipd;
         }
         return retVal;
      }
      #endregion

      #region internal lists

      /// <summary>
      /// Each field below is the cache for the matching public property. It stays null until that
      /// property is first read.
      /// </summary>
      private ItemPlusDescriptionList mFTSSharpRootNotesDescriptionList = null;
      private ItemPlusDescriptionList mFTSFlatRootNotesDescriptionList = null;
      private ItemPlusDescriptionList mNoteDescriptionList = null;
      private ItemPlusDescriptionList mMidiNoteNumsDescriptionList = null;
      private ItemPlusDescriptionList mMidiChnlNumsDescriptionList = null;
      private ItemPlusDescriptionList mValues0To127DescriptionList = null;
      private ItemPlusDescriptionList mFTSScaleLongNamesDescriptionList = null;
      private ItemPlusDescriptionList mFTSScaleShortNamesDescriptionList = null;
      private ItemPlusDescriptionList mConfigThruChnlDescriptionList = null;
      private ItemPlusDescriptionList mConfigRecordChnlDescriptionList = null;
      private ItemPlusDescriptionList mDirectionDescriptionList = null;
      private ItemPlusDescriptionList mLastStepDescriptionList = null;
      private ItemPlusDescriptionList mTimeBaseDescriptionList = null;
      private ItemPlusDescriptionList mAccLimitBehaviourDescriptionList = null;
      private ItemPlusDescriptionList mAccResultBehaviourDescriptionList = null;

      #endregion 

      #region public lists

      /// <summary>
      /// Gets the list of root notes when FTS scale is in Any Root Note, Use Sharps mode
      /// </summary>
      public ItemPlusDescriptionList FTSSharpRootNotesDescriptionList
      {
         // Items 0 to 11 are the semitones above C, named with sharps. The flat list uses the same
         // numbers, so a value chosen here selects the same pitch there.
         get
         {
            if ( mFTSSharpRootNotesDescriptionList == null )
            {
               mFTSSharpRootNotesDescriptionList = new ItemPlusDescriptionList();
               mFTSSharpRootNotesDescriptionList.Add( 0 , "C" );
               mFTSSharpRootNotesDescriptionList.Add( 1 , "C#" );
               mFTSSharpRootNotesDescriptionList.Add( 2 , "D" );
               mFTSSharpRootNotesDescriptionList.Add( 3 , "D#" );
               mFTSSharpRootNotesDescriptionList.Add( 4 , "E" );
               mFTSSharpRootNotesDescriptionList.Add( 5 , "F" );
               mFTSSharpRootNotesDescriptionList.Add( 6 , "F#" );
               mFTSSharpRootNotesDescriptionList.Add( 7 , "G" );
               mFTSSharpRootNotesDescriptionList.Add( 8 , "G#" );
               mFTSSharpRootNotesDescriptionList.Add( 9 , "A" );
               mFTSSharpRootNotesDescriptionList.Add( 10 , "A#" );
               mFTSSharpRootNotesDescriptionList.Add( 11 , "B" );
            }
            return mFTSSharpRootNotesDescriptionList;
         }
      }
      /// <summary>
      /// Gets a list of root notes when FTS scale is in Any Root Note, Use Flats mode
      /// </summary>
      public ItemPlusDescriptionList FTSFlatRootNotesDescriptionList
      {
         // Same item numbers as the sharp list, with flat spellings only on the five black keys.
         // For example, item 3 shows "D#" in the sharp list and "Eb" here.
         get
         {
            if ( mFTSFlatRootNotesDescriptionList == null )
            {
               mFTSFlatRootNotesDescriptionList = new ItemPlusDescriptionList();
               mFTSFlatRootNotesDescriptionList.Add( 0 , "C" );
               mFTSFlatRootNotesDescriptionList.Add( 1 , "Db" );
               mFTSFlatRootNotesDescriptionList.Add( 2 , "D" );
               mFTSFlatRootNotesDescriptionList.Add( 3 , "Eb" );
               mFTSFlatRootNotesDescriptionList.Add( 4 , "E" );
               mFTSFlatRootNotesDescriptionList.Add( 5 , "F" );
               mFTSFlatRootNotesDescriptionList.Add( 6 , "Gb" );
               mFTSFlatRootNotesDescriptionList.Add( 7 , "G" );
               mFTSFlatRootNotesDescriptionList.Add( 8 , "Ab" );
               mFTSFlatRootNotesDescriptionList.Add( 9 , "A" );
               mFTSFlatRootNotesDescriptionList.Add( 10 , "Bb" );
               mFTSFlatRootNotesDescriptionList.Add( 11 , "B" );
            }
            return mFTSFlatRootNotesDescriptionList;
         }
      }
      /// <summary>
      /// Gets the notes as string values only
      /// </summary>
      public ItemPlusDescriptionList NoteDescriptionList
      {
         // Same names as the sharp root list, but built from a bare string array, so its item
         // values come from that constructor rather than explicit numbers.
         get
         {
            if ( mNoteDescriptionList == null )
            {
               mNoteDescriptionList = new ItemPlusDescriptionList( new string[]
								{
									"C",
									"C#",
									"D",
									"D#",
									"E",
									"F",
									"F#",
									"G",
									"G#",
									"A",
									"A#",
									"B"
								} );
            }
            return mNoteDescriptionList;
         }
      }
      /// <summary>
      /// Gets a list of note descriptions corresponding to MIDI note numbers
      /// </summary>
      public ItemPlusDescriptionList MidiNoteNumsDescriptionList
      {
         // Builds 128 names, one per MIDI note number from 0 to 127, as the note name, a dash and
         // an octave. The octave starts one below startOctave and goes up each time the index
         // wraps to C.
         get
         {
            if ( mMidiNoteNumsDescriptionList == null )
            {
               int startOctave = 0;
               string spacer = "-";
               string[] notes = new string[]{
                                               "C",
                                               "C#",
                                               "D",
                                               "D#",
                                               "E",
                                               "F",
                                               "F#",
                                               "G",
                                               "G#",
                                               "A",
                                               "A#",
                                               "B"
                                            };
               ArrayList names = new ArrayList();

               // Starting at -1 makes the first pass, where a is 0 and mod is 0, lift the octave
               // to startOctave. So note 0 is "C-0", note 12 is "C-1", note 60 is "C-5", and note
               // 127 (127 % 12 = 7, tenth wrap) is "G-10".
               int octave = startOctave - 1;
               for (int a = 0; a < 128; a++)
               {
                  int mod = a % notes.Length;
                  if (mod == 0)
                  {
                     octave = octave + 1;
                  }
                  string val = notes[mod] + spacer + octave;
                  names.Add(val);
               }
               // The ArrayList is turned into a typed string array because that is the constructor
               // overload used for name-only lists.
               mMidiNoteNumsDescriptionList = new ItemPlusDescriptionList( ( string [] )names.ToArray( typeof( string ) ));
            }
            return mMidiNoteNumsDescriptionList;
         }
      }
      /// <summary>
      /// Gets a list of string values for MIDI Chnl 1 to 16
      /// </summary>
      public ItemPlusDescriptionList MidiChnlNumsDescriptionList
      {
         // Sixteen entries whose text runs from "1" to "16".
         get
         {
            if ( mMidiChnlNumsDescriptionList == null )
            {
               mMidiChnlNumsDescriptionList = new ItemPlusDescriptionList( new string[] { "1" , "2" , "3" , "4" , "5" , "6" , "7" , "8" , "9" ,
						                                                                                              "10" , "11" , "12" , "13" , "14" , "15" , "16" } );
            }
            return mMidiChnlNumsDescriptionList;
         }
      }
      /// <summary>
      /// Gets a list of values from 0 to 127
      /// </summary>
      public ItemPlusDescriptionList Values0To127DescriptionList
      {
         // Each entry's item is the int itself and its text is the same number, so
         // GetSelectedComboItemAsInt returns the displayed value directly.
         get
         {
            if ( mValues0To127DescriptionList == null )
            {
               mValues0To127DescriptionList = new ItemPlusDescriptionList();
               for ( int index = 0 ; index < 128 ; index++ )
               {
                  mValues0To127DescriptionList.Add( index , index.ToString());
               }
            }
            return mValues0To127DescriptionList;
         }
      }
      /// <summary>
      /// Gets a list of possible values for MIDI Controllers
      /// </summary>
      public ItemPlusDescriptionList MidiCtrlValuesDescriptionList
      {
         // Returns the very same cached object as Values0To127DescriptionList instead of a copy,
         // so the two properties always share one list.
         get
         {
            return Values0To127DescriptionList;
         }
      }
      /// <summary>
      /// Thirty-two scale names: "All Notes (=Off)", twenty-two named scales, then nine user
      /// scales. The position of each entry matches the short-name list below, so the two can be
      /// used for the same setting.
      /// </summary>
      public ItemPlusDescriptionList FTSScaleLongNamesDescriptionList
      {
         get
         {
            if ( mFTSScaleLongNamesDescriptionList == null )
            {
               mFTSScaleLongNamesDescriptionList = new ItemPlusDescriptionList( new string[]
                        {
                           "All Notes (=Off)", 
						             "Major", 
						             "Aeolian", 
						             "Harmonic Minor", 
						             "Melodic Minor", 
                           "Blues 1", 
                           "Pentatonic", 
                           "Mixolydian",
						             "Lyd. Dim.", 
						             "Blues 2", 
						             "Augmented",
						             "Arabian", 
						             "Balinese", 
						             "Hungarian 1", 
						             "Oriental", 
						             "Raga-todi", 
						             "Chinese",
                           "Hungarian 2", 
						             "Japanese 1", 
						             "Japanese 2", 
						             "Persian",
						             "Diminished", 
						             "Whole Note", 
						             "User Scale 1", 
						             "User Scale 2", 
						             "User Scale 3",
						             "User Scale 4"
						             , "User Scale 5", 
						             "User Scale 6", 
						             "User Scale 7", 
						             "User Scale 8", 
						             "User Scale 9" 
									        }

							                );
            }
            return mFTSScaleLongNamesDescriptionList;
         }
      }
      /// <summary>
      /// Gets a list of FTS short scale names
      /// </summary> 
      public ItemPlusDescriptionList FTSScaleShortNamesDescriptionList
      {
         // Three-letter labels in exactly the same order and count (32) as the long names. For
         // example, position 0 is "Off" here and "All Notes (=Off)" there.
         get
         {
            if ( mFTSScaleShortNamesDescriptionList == null )
            {
               mFTSScaleShortNamesDescriptionList = new ItemPlusDescriptionList( new string[]
						{
							"Off", 
							"Maj", 
							"Aeo", 
							"Har", 
							"Mel", 
                           "Bl1", 
                           "Pen", 
                           "Mix", 
							"Lyd", 
							"Bl2", 
							"Aug", 
							"Arb", 
							"Bal", 
							"Hn1", 
							"Ori", 
							"Rga", 
							"Chi" , 
                            "Hn2", 
							"Jp1", 
							"Jp2", 
							"Per", 
							"Dim", 
							"Whl", 
							"Us1", 
							"Us2", 
							"Us3", 
							"Us4", 
							"Us5", 
							"Us6", 
							"Us7" , 
                            "Us8", 
							"Us9" 
						} );
            }
            return mFTSScaleShortNamesDescriptionList;
         }
      }

      /// <summary>
      /// Eighteen entries: channels "1" to "16" at positions 0 to 15, then "Any" at 16 and "Off" at
      /// 17.
      /// </summary>
      public ItemPlusDescriptionList ConfigThruChnlDescriptionList
      {
         get
         {
            if ( mConfigThruChnlDescriptionList == null )
            {
               mConfigThruChnlDescriptionList = new ItemPlusDescriptionList( new string[] { "1","2",
							"3","4","5","6","7","8","9","10","11","12","13","14","15","16","Any","Off"});
            }
            return mConfigThruChnlDescriptionList;
         }
      }
      /// <summary>
      /// Same layout as the thru-channel list except that position 17 is "Trk" instead of "Off".
      /// </summary>
      public ItemPlusDescriptionList ConfigRecordChnlDescriptionList
      {
         get
         {
            if ( mConfigRecordChnlDescriptionList == null )
            {
               mConfigRecordChnlDescriptionList = new ItemPlusDescriptionList( new string[] {"1","2",
							"3","4","5","6","7","8","9","10","11","12","13","14","15","16","Any","Trk" } );
            }
            return mConfigRecordChnlDescriptionList;
         }
      }
      /// <summary>
      /// Seven playback direction names. Their item values come from the string-array constructor,
      /// so the order here must not be changed without also changing any stored values.
      /// </summary>
      public ItemPlusDescriptionList DirectionDescriptionList
      {
         get
         {
            if ( mDirectionDescriptionList == null )
            {
               mDirectionDescriptionList = new ItemPlusDescriptionList( new string[]{
               "Forward",
					"Reverse A",
               "Reverse B",
               "Alternate",
               "Pendulum",
               "Random",
               "Brownian"				
		            });
            }
            return mDirectionDescriptionList;
         }
      }
      /// <summary>
      /// Sixteen step counts, "1" to "16".
      /// </summary>
      public ItemPlusDescriptionList LastStepDescriptionList
      {
         get
         {
            if ( mLastStepDescriptionList == null )
            {
               mLastStepDescriptionList = new ItemPlusDescriptionList(new string[] { "1","2","3","4","5",
							"6","7","8","9","10","11","12","13","14","15","16" } );
            }
            return mLastStepDescriptionList;
         }
      }
      /// <summary>
      /// Entries are added in display order (plain values, then triplets), while the item numbers
      /// are out of sequence. For example, "16" is item 0 and "4T" is item 5. Combos filled from
      /// this list must therefore be set with SelectComboItem and read with
      /// GetSelectedComboItemAsInt, not by combo index.
      /// </summary>
      public ItemPlusDescriptionList TimeBaseDescriptionList
      {
         get
         {
            if ( mTimeBaseDescriptionList == null )
            {
               mTimeBaseDescriptionList = new ItemPlusDescriptionList();
               // Items 6 to 9 are the longer plain values, 0 and 1 are "16" and "32", and 2 to 5
               // are the triplets in reverse order.
               mTimeBaseDescriptionList.Add( 6 , "1" );
               mTimeBaseDescriptionList.Add( 7 , "2" );
               mTimeBaseDescriptionList.Add( 8 , "4" );
               mTimeBaseDescriptionList.Add( 9 , "8" );
               mTimeBaseDescriptionList.Add( 0 , "16" );
               mTimeBaseDescriptionList.Add( 1 , "32" );
               mTimeBaseDescriptionList.Add( 5 , "4T" );
               mTimeBaseDescriptionList.Add( 4 , "8T" );
               mTimeBaseDescriptionList.Add( 3 , "16T" );
               mTimeBaseDescriptionList.Add( 2 , "32T" );
            }
            return mTimeBaseDescriptionList;
         }
      }

      /// <summary>
      /// Four behaviours listed in the order 1, 0, 3, 2. As with the time base, the displayed
      /// position differs from the stored value, so "Clip" is shown first but stores 1.
      /// </summary>
      public ItemPlusDescriptionList AccLimitBehaviourDescriptionList
      {
         get
         {
            if ( mAccLimitBehaviourDescriptionList == null )
            {
               mAccLimitBehaviourDescriptionList = new ItemPlusDescriptionList();
               mAccLimitBehaviourDescriptionList.Add( 1 , "Clip" );
               mAccLimitBehaviourDescriptionList.Add( 0 , "Return To Zero" );
               mAccLimitBehaviourDescriptionList.Add( 3 , "Reverse, Bi Polar" );
               mAccLimitBehaviourDescriptionList.Add( 2 , "Reverse To Zero" );
            }
            return mAccLimitBehaviourDescriptionList;
         }
      }

      /// <summary>
      /// Two result behaviours, where the item number follows display order: 0 is "Clip" and 1 is
      /// "Wrap".
      /// </summary>
      public ItemPlusDescriptionList AccResultBehaviourDescriptionList
      {
         get
         {
            if ( mAccResultBehaviourDescriptionList == null )
            {
               mAccResultBehaviourDescriptionList = new ItemPlusDescriptionList();
               mAccResultBehaviourDescriptionList.Add( 0 , "Clip" );
               mAccResultBehaviourDescriptionList.Add( 1 , "Wrap" );
            }
            return mAccResultBehaviourDescriptionList;
         }
      }
      #endregion
   }
}
