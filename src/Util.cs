/*
 * Holds small shared helpers: reflection over enum members, single-press detection for keyboard
 * and gamepad, and a random in-place shuffle that draws on one shared Random.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework; // Found in Microsoft.Xna.Framework

namespace RubiksCube
{
    /// <summary>
    /// A utilities class for helper functions
    /// </summary>
    public sealed class Util
    {
        /// <summary>
        /// Seeded from the millisecond part of the clock, 0 to 999; every helper here draws from
        /// this one instance.
        /// </summary>
        public static readonly Random Random = new Random(DateTime.Now.Millisecond);
        /// <summary>
        /// Reads the public static fields, which for an enum are its members, and boxes each as
        /// Enum; Option.Select steps through values in this order.
        /// </summary>
        public static Enum[] GetEnumValues(Type enumType)
        {
            if (enumType.BaseType == typeof(Enum))
            {
                FieldInfo[] fields = enumType.GetFields(BindingFlags.Public | BindingFlags.Static);
                Enum[] res = new Enum[fields.Length];
                for (int i = 0; i < res.Length; i++)
                {
                    res[i] = (Enum)fields[i].GetValue(null);
                }
                return res;
            }
            else
            {
                // A type that isn't an enum gets this exception rather than an empty array.
                throw new Exception("Given type is not an Enum type");
            }
        }

        /// <summary>
        /// same as enumValue = Enum.GetValues(typeof(EnumType)) but supports generics
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static List<T> GetValues<T>()
        {
            Type enumType = typeof(T);
            List<T> list = new List<T>();
            // Unlike GetEnumValues, a non-enum type gives an empty list instead of an exception.
            if (enumType.IsEnum)
            {
                FieldInfo[] fields = enumType.GetFields(BindingFlags.Public | BindingFlags.Static);
                foreach (FieldInfo field in fields)
                {
                    list.Add((T)field.GetValue(null));
                }
            }
            return list;
        }

        /// <summary>
        /// True only on the frame a key goes down, down now and up in the previous state; a held
        /// key returns false after that first frame.
        /// </summary>
        public static bool SinglePress(Keys key, KeyboardState current, KeyboardState prev)
        {
            return (current.IsKeyDown(key) && prev.IsKeyUp(key));
        }

        public static bool SinglePress(Buttons button, GamePadState current, GamePadState prev)
        {
            return (current.IsButtonDown(button) && prev.IsButtonUp(button));
        }

        /// <summary>
        /// Makes 20 swaps of random pairs; a swap may pick the same index twice and leave the array
        /// unchanged that time.
        /// </summary>
        internal static void Shuffle(object[] array)
        {
            int numTimes = 20;
            for (int i = 0; i < numTimes; i++)
            {
                int idx1 = Util.Random.Next(array.Length);
                int idx2 = Util.Random.Next(array.Length);
                object tmp = array[idx1];
                array[idx1] = array[idx2];
                array[idx2] = tmp;
            }
        }
    }
}
