/*
 * Keeps five achievement awards in one shared Awards value and grants them when a game is won.
 * Apply picks awards by difficulty, with Hard adding time bonuses, and TryAward marks each award
 * at most once and returns only newly granted ones. Awards compare by name; GetAwardIndex finds an
 * award's position and LoadImages loads textures in that same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace RubiksCube
{
    [Serializable]
    public struct Awards
    {
        #region Instantiation

        public static readonly int MaxAwards = 5;
        /// <summary>
        /// WorldRecord is compared with a time summed in milliseconds (7080 is about 7.08 seconds);
        /// RocketSpeed is in minutes.
        /// </summary>
        public static readonly int WorldRecord = 7080;
        public static readonly int RocketSpeed = 5;

        private static Awards instance = new Awards(MaxAwards);

        /// <summary>
        /// The getter returns a copy of the struct, but every copy shares the same array and Award
        /// objects, so changes TryAward makes are visible through Instance.
        /// </summary>
        public static Awards Instance
        {
            get
            {
                Awards t;
                lock (typeof(Awards))
                    t = instance;
                return t;
            }
            set
            {
                lock (typeof(Awards))
                    instance = value;
            }
        }

        #endregion

        #region Collection

        public Award[] awards;

        public Award this[int index]
        {
            get
            {
                return this.awards[index];
            }
        }

        #endregion

        #region Choosing awards

        /// <summary>
        /// Fills indices 0 to 4, an order that Apply, TryAwardBonuses and LoadImages depend on, so
        /// max must be at least 5.
        /// </summary>
        public Awards(int max)
        {
            awards = new Award[max];
            awards[0] = new Award("Camper", "Completed On Easy", "t1");
            awards[1] = new Award("Know-How", "Completed on Medium", "t2");
            awards[2] = new Award("Cubix' Brain", "Completed on Hard", "t3");
            awards[3] = new Award("Rocket Mind", "Completed on Hard in 5 mins", "t4");
            awards[4] = new Award("World!!!", "Incredible, you beat World Record!", "t5");
        }

        /// <summary>
        /// An award already marked Awarded is skipped and not added, so a repeat win returns only
        /// awards not held before.
        /// </summary>
        private void TryAward(int award, List<Award> raw)
        {
            if (!awards[award].Awarded)
            {
                awards[award].IsNew = true;
                awards[award].Awarded = true;
                raw.Add(awards[award]);
            }
        }

        public void TryAwardBonuses(TimeSpan gameTime, List<Award> raw)
        {
            // 6.5 seconds sums to 6500, below 7080, so indices 3 and 4 are both granted and the
            // minute check is skipped.
            if (gameTime.Milliseconds + gameTime.Seconds * 1000 + gameTime.Minutes * 60000 + gameTime.Hours * 3600000 < WorldRecord)
            {
                TryAward(3, raw);
                TryAward(4, raw);
                return;
            }

            // Passes up to 5:00 exactly. For example, 5:30 does not pass.
            if (gameTime.TotalMinutes <= RocketSpeed)
            {
                TryAward(3, raw);
            }
        }

        /// <summary>
        /// Harder levels include the lower awards, so a first Hard win can grant indices 0, 1 and 2
        /// at once; trial mode returns an empty array.
        /// </summary>
        public Award[] Apply(TimeSpan gameTime, MainOptions.Difficulty level)
        {
            List<Award> applied = new List<Award>();

            if (!Guide.IsTrialMode)
            {
                switch (level)
                {
                    case MainOptions.Difficulty.Easy:
                        TryAward(0, applied);
                        break;
                    case MainOptions.Difficulty.Medium:
                        TryAward(0, applied);
                        TryAward(1, applied);
                        break;
                    case MainOptions.Difficulty.Hard:
                        TryAward(0, applied);
                        TryAward(1, applied);
                        TryAward(2, applied);
                        TryAwardBonuses(gameTime, applied);
                        break;
                }
            }

            return applied.ToArray();
        }

        #endregion

        internal static Texture2D[] LoadImages(ContentManager content)
        {
            Texture2D[] result = new Texture2D[MaxAwards];
            
            for(int i = 0; i < MaxAwards;i++)
            {
                // Loaded in index order, so result[i] is the image for Instance[i] and for the
                // index GetAwardIndex returns.
                result[i] = content.Load<Texture2D>(
                    string.Format("Textures\\{0}", Instance[i].Resource));
            }

            return result;
        }

        /// <summary>
        /// Matches by name; with no match it returns MaxAwards, one past the last index.
        /// </summary>
        internal static int GetAwardIndex(Award award)
        {
            int result = 0;

            foreach(Award a in Instance.awards)
            {
                if(a.Equals(award))
                {
                    break;
                }

                result++;
            }

            return result;
        }
    }

    public sealed class Award
    {
        private string name;
        private string description;
        private bool awarded;
        private string resource;

        public Award() { }

        public Award(string name, string description, string resource)
        {
            this.name = name;
            this.description = description;
            this.resource = resource;
        }

        /// <summary>
        /// Left out of XML, so after a round trip IsNew reads false while Awarded is kept.
        /// </summary>
        [XmlIgnore]
        public bool IsNew { get; set; }

        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        public string Description
        {
            get { return this.description; }
            set { this.description = value; }
        }

        public string Resource
        {
            get { return this.resource; }
            set { this.resource = value; }
        }

        public bool Awarded
        {
            get { return awarded; }
            set { this.awarded = value; }
        }

        public override bool Equals(object obj)
        {
            bool result = false;

            if (obj is Award)
            {
                Award award = obj as Award;
                result = this.name.Equals(award.name);
            }

            return result;
        }

        public override int GetHashCode()
        {
            return this.name.GetHashCode();
        }
    }
}
