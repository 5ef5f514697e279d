/*
 * Tests for Option. Select on an enum-valued option steps to the next enum member, and on an
 * action option it calls the trigger's OnSelect. Setting Enabled to false makes Select do nothing
 * for both kinds of option. ToString writes "Name:Value" for a value option and only the name for
 * an action option.
 */
using Xunit;

namespace RubiksCube.Tests
{
    public class OptionTests
    {
        /// <summary>
        /// Counts OnSelect calls in runs, so a test can see how often an action option fired.
        /// </summary>
        private sealed class Trigger : IOptionTrigger
        {
            public int runs;

            public void OnSelect()
            {
                this.runs++;
            }
        }

        [Fact]
        public void SelectCyclesAnEnumValueAndWrapsToTheFirst()
        {
            // Medium steps to Hard, and the Select after Hard wraps round to Easy, the first
            // Difficulty member.
            Option option = new Option(MainOptions.DifficultyOption, MainOptions.Difficulty.Medium);
            option.Select();
            Assert.Equal(MainOptions.Difficulty.Hard, option.Value);
            option.Select();
            Assert.Equal(MainOptions.Difficulty.Easy, option.Value);
        }

        [Fact]
        public void SelectRunsATriggerAndADisabledOptionDoesNothing()
        {
            Trigger trigger = new Trigger();
            Option action = new Option(MainOptions.QuitOption, trigger);
            Option value = new Option(MainOptions.SoundOption, Options.Switch.On);
            action.Select();
            Assert.Equal(1, trigger.runs);

            // Once disabled, Select neither calls the trigger, so runs stays 1, nor moves the
            // value off On.
            action.Enabled = false;
            value.Enabled = false;
            action.Select();
            value.Select();
            Assert.Equal(1, trigger.runs);
            Assert.Equal(Options.Switch.On, value.Value);
        }

        [Fact]
        public void ToStringShowsAnEnumValueAfterTheName()
        {
            Assert.Equal("Sound:On", new Option(MainOptions.SoundOption, Options.Switch.On).ToString());
            Assert.Equal("Quit", new Option(MainOptions.QuitOption, new Trigger()).ToString());
        }
    }
}
