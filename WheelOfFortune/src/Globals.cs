/*
 * Fixed limits and built-in demo content for the wheel: caps on segments, prizes and prize
 * pictures, six sample prize images packed into the assembly and six localized prize names. Each
 * getter builds a fresh array per call, so a caller can change its copy without affecting others.
 */
using System;
using System.IO.Packaging;
using WheelOfFortune.Properties;

namespace WheelOfFortune
{
    internal class Globals
    {
        /// <summary>
        /// Read-only caps; Settings uses MaxPrizes to size its default PrizeRepeat list.
        /// </summary>
        public static int MaxSegments { get { return 30; } }
        public static int MaxPrizes { get { return 8; } }
        public static int MaxPrizePics { get { return 20; } }

        public static Uri[] DemoImageUris
        {
            get
            {
                // PackUriHelper supplies the pack scheme; application:,,, plus the component path
                // point at images compiled into this assembly.
                var packUriPrefix = PackUriHelper.UriSchemePack;
                return new Uri[]
                {
                    new Uri(packUriPrefix + "://application:,,,/WheelOfFortune;component/prizes/beer.png"),
                    new Uri(packUriPrefix + "://application:,,,/WheelOfFortune;component/prizes/coctail.png"),
                    new Uri(packUriPrefix + "://application:,,,/WheelOfFortune;component/prizes/ticket.png"),
                    new Uri(packUriPrefix + "://application:,,,/WheelOfFortune;component/prizes/money.png"),
                    new Uri(packUriPrefix + "://application:,,,/WheelOfFortune;component/prizes/hamburger.png"),
                    new Uri(packUriPrefix + "://application:,,,/WheelOfFortune;component/prizes/gift.png")
                };
            }
        }

        public static string[] DemoPrizeNames
        {
            get
            {
                return new string[]
                {
                    Resources.PrizeName1,
                    Resources.PrizeName2,
                    Resources.PrizeName3,
                    Resources.PrizeName4,
                    Resources.PrizeName5,
                    Resources.PrizeName6
                };
            }
        }
    }
}
