/*
 * Tests for awards, the stopwatch, the high-score table, and loading when nothing is saved. Earned
 * builds a fresh Awards sized MaxAwards and returns the names of the awards that Apply grants for
 * a time and a difficulty. Guide.SimulateTrialMode is global state: it is turned off first and
 * back on at the end. The last test sets a score, an award and a game save in memory, then checks
 * that each StorageProxy load returns an empty default.
 */
using System;
using System.Linq;
using System.Threading;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace RubiksCube.Tests
{
    public class ScoreTests
    {
        private static string[] Earned(MainOptions.Difficulty level, TimeSpan time)
        {
            return new Awards(Awards.MaxAwards).Apply(time, level).Select(award => award.Name).ToArray();
        }

        [Fact]
        public void AwardsFollowTheDifficultyAndOnHardTheTime()
        {
            // Trial simulation must be off, or Apply grants nothing, as the last assertion shows.
            Guide.SimulateTrialMode = false;
            TimeSpan slow = TimeSpan.FromMinutes(6);
            // Easy earns Camper, Medium adds Know-How, and Hard adds Cubix' Brain. On Hard, 5.5
            // minutes still gives 3 awards, while 7 seconds gives 5, so the extra awards need a
            // faster time.
            Assert.Equal(new string[] { "Camper" }, Earned(MainOptions.Difficulty.Easy, slow));
            Assert.Equal(new string[] { "Camper", "Know-How" }, Earned(MainOptions.Difficulty.Medium, TimeSpan.FromSeconds(1)));
            Assert.Equal(new string[] { "Camper", "Know-How", "Cubix' Brain" }, Earned(MainOptions.Difficulty.Hard, slow));
            Assert.Equal(3, Earned(MainOptions.Difficulty.Hard, TimeSpan.FromMinutes(5.5)).Length);
            Assert.Equal(5, Earned(MainOptions.Difficulty.Hard, TimeSpan.FromSeconds(7)).Length);

            // Reusing one Awards, the Medium Apply after Easy returns only Know-How, so Apply
            // reports only awards not already held.
            Awards awards = new Awards(Awards.MaxAwards);
            awards.Apply(slow, MainOptions.Difficulty.Easy);
            Assert.Equal(new string[] { "Know-How" }, awards.Apply(slow, MainOptions.Difficulty.Medium).Select(award => award.Name));

            Guide.SimulateTrialMode = true;
            Assert.Empty(Earned(MainOptions.Difficulty.Hard, TimeSpan.FromSeconds(7)));
        }

        [Fact]
        public void TheStopWatchDoesNotCountPausedTime()
        {
            // Pause(true) freezes Ticks through 300 ms. After Pause(false) and a 20 ms sleep, the
            // growth must fall between 15 and 300 ms.
            StopWatch watch = new StopWatch();
            watch.Start();
            Thread.Sleep(20);
            watch.Pause(true);
            long paused = watch.Ticks;
            Thread.Sleep(300);
            Assert.Equal(paused, watch.Ticks);
            watch.Pause(false);
            Thread.Sleep(20);
            Assert.InRange(watch.Ticks - paused, TimeSpan.FromMilliseconds(15).Ticks, TimeSpan.FromMilliseconds(300).Ticks);
        }

        [Fact]
        public void RecordedTimesComeFirstFastestFirstAndUnusedRowsLast()
        {
            // Entry is compared with Assert.Same, so the table keeps the passed instances. The
            // 300-tick entry goes ahead of the 900-tick one, and rows past the filled ones keep 0
            // moves.
            HiScore table = new HiScore(HiScore.MaxEntries);
            HiScore.Entry slow = new HiScore.Entry() { ticks = 900, moves = 9 };
            HiScore.Entry fast = new HiScore.Entry() { ticks = 300, moves = 3 };
            table.SetScore(ref slow);
            Assert.Same(slow, table.entries[0]);
            table.SetScore(ref fast);
            Assert.Same(fast, table.entries[0]);
            Assert.Same(slow, table.entries[1]);
            Assert.All(table.entries.Skip(2), entry => Assert.Equal(0, entry.moves));
        }

        [Fact]
        public void LoadingWithNoSavedFileGivesTheEmptyDefaultItMakesCurrent()
        {
            // Even though a score, an award and a save exist in memory, each load returns an empty
            // default: first row at 0 moves, first award not granted, and the game IsEmpty.
            Driver.NewGame(true).Tick();
            HiScore.Entry entry = new HiScore.Entry() { ticks = 300, moves = 3 };
            HiScore.Instance.SetScore(ref entry);
            Awards.Instance.Apply(TimeSpan.FromMinutes(1), MainOptions.Difficulty.Easy);
            GameSave.Instance = new GameSave(300, 3, MainOptions.Difficulty.Easy, new RubiksCube(Driver.NewContent()));

            Assert.Equal(0, StorageProxy.LoadScore(BaseState.PlayerTagName).entries[0].moves);
            Assert.False(StorageProxy.LoadAwards(BaseState.PlayerTagName).awards[0].Awarded);
            Assert.True(StorageProxy.LoadGame(BaseState.PlayerTagName).IsEmpty);
        }
    }
}
