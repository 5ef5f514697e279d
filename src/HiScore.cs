/*
 * Keeps a table of ten best solve times behind a static Instance guarded by a lock. SetScore asks
 * GetMaxTickIndex which slot to give up, either the first unused slot or else the slowest time. It
 * overwrites that slot only when the slot is empty or slower than the new entry, then sorts so the
 * fastest time comes first and empty slots come last.
 */
using System;
using System.Xml.Serialization;

namespace RubiksCube
{
	//Used to enable serialisation to file system.
	[Serializable]
	public struct HiScore
	{
		public static int MaxEntries = 10;
		private static HiScore instance = new HiScore(MaxEntries);

		[Serializable]
		public class Entry : IComparable
		{
			public MainOptions.Difficulty difficulty = MainOptions.Difficulty.Easy;
			public int moves;
			public long ticks;
			public long date;

			public int CompareTo(Object obj)
			{
				int result = 0;

				if (obj is Entry)
				{
					long compareTicks = ((Entry)obj).ticks;
					// A recorded time sorts ahead of an unused slot with zero ticks, whichever
					// is compared first, so empty slots stay at the end after sorting.
					if (this.ticks > 0 && compareTicks == 0) 
					{
						result = -1;
					} 
					else if (this.ticks == 0 && compareTicks > 0)
					{
						result = 1;
					}
					else 
					{
						result = ticks.CompareTo(compareTicks);
					}
				} 

				return result;
			}

			[XmlIgnore]
			public bool IsNew
			{
				get;
				set;
			}
			
			public override string ToString() 
			{
				string padding = "                      ";

				string s;

				// An entry with zero moves counts as an unused slot and prints as a row of dashes.
				if (moves == 0) 
				{
					s = string.Format("-{0}-{0}-{0}-", padding);
				} 
				else 
				{
					// The placeholders are reordered, so the columns read date, elapsed time,
					// moves padded to four digits, then difficulty.
					s = string.Format("{0}     {2}          {3}               {1}", 
						new DateTime(date).ToShortDateString(), 
						difficulty, 
						new    DateTime(ticks).ToLongTimeString(),
						moves.ToString("0000"));
				}

				return s;
			}
		}

		public Entry[] entries;

		public HiScore(int max)
		{
			entries = new Entry[max];

			for (int i = 0; i < entries.Length; i++)
			{
				entries[i] = new Entry();
			}
		}

		public static HiScore Instance
		{
			get
			{
				lock (typeof(HiScore)) 
				{
					return instance;
				}
			}
			set
			{
				lock (typeof(HiScore)) 
				{
					instance = value;
				}
			}
		}

		private int GetMaxTickIndex() 
		{
			int index = 0;

			int i = 0;
			long tmp = entries[0].ticks;

			foreach (Entry e in entries)
			{
				// The first slot with zero moves ends the scan and wins. Otherwise ties keep the
				// earlier index, because only a strictly greater tick count moves it.
				if (e.moves == 0)
				{
					index = i;
					break;
				}
				else if (e.ticks > tmp)
				{
					index = i;
					tmp = e.ticks;
				}
				
				i++;
			}
			
			return index;
		}
		
		public void SetScore(ref Entry entry)
		{
			int maxtime = GetMaxTickIndex();
			
			if (entries[maxtime].moves == 0 || entries[maxtime].ticks > entry.ticks)
			{
				entries[maxtime] = entry;
				Array.Sort<Entry>(entries);
			}
		}
	}
}
