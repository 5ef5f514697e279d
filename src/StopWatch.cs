/*
 * Measures play time in DateTime ticks, adding each running interval into a total on pause so that
 * paused time is not counted.
 */
using System;

namespace RubiksCube
{
	public sealed class StopWatch 
	{
		private long total;
		private DateTime start = DateTime.Now;
		private volatile bool started = false;
		private volatile bool paused = true;
		
		public void Start() 
		{
			if (!started) {
				Reset();
				paused = false;
				started = true;
			}
		}
		
		public void Stop() 
		{
			// This only clears the flag, so Ticks reads zero until Start or the Ticks setter runs.
			started = false;
		}
		
		public void Reset() 
		{
			total = 0;
			start = DateTime.Now;
			started = false;
		}
		
		public void Pause(bool flag) 
		{
			if (started)
			{
				if (flag && !paused)
				{
					total += (DateTime.Now.Ticks - start.Ticks);
					paused = true;
				}
				else if (!flag && paused) 
				{
					paused = false;
					start = DateTime.Now;
				}
			}
		}

		public long Ticks
		{
			get
			{
				long value = 0;

				if (started) 
				{
					DateTime current = DateTime.Now;

					if (paused) 
					{
						// While paused, the open interval counts as zero and only the saved total
						// is returned.
						current = start;
					}

					value = total + (current.Ticks - start.Ticks);
				}

				return value;
			}

			set 
			{
				total = value;
            	start = DateTime.Now;
				started = true;
				paused = false;
			}
		}
	}
}
