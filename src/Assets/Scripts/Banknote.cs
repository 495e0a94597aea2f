/*
 * Holds one banknote as a nominal, a year modification and a side, and turns each enum into the
 * number the database queries use. BanknoteDbHelper.GetBanknoteData turns these numbers into
 * strings to look up the note, and GetBnkFullName builds a display label from them.
 */
using System;
using UnityEngine;
namespace Assets.Scripts
{
    public class Banknote
    {
        public Nominal Nominal;
        public Modification Modification;
        public Side Side;

        public Banknote(Nominal nominal, Modification modification, Side side)
        {
            this.Nominal = nominal;
            this.Modification = modification;
            this.Side = side;
        }

        /// <summary>
        /// Face value as a number, used as the nominal_value filter; Unknown or any unlisted value
        /// gives 0.
        /// </summary>
        public Int64 GetNominalLong()
        {
            switch (this.Nominal)
            {
                case Nominal.Bnk5: return 5;
                case Nominal.Bnk10: return 10;
                case Nominal.Bnk50: return 50;
                case Nominal.Bnk100: return 100;
                case Nominal.Bnk200: return 200;
                case Nominal.Bnk500: return 500;
                case Nominal.Bnk1000: return 1000;
                case Nominal.Bnk2000: return 2000;
                case Nominal.Bnk5000: return 5000;
            }
            return 0;
        }

        /// <summary>
        /// Issue year used as the modification_year filter; an unlisted modification gives 0.
        /// </summary>
        public Int64 GetModificationLong()
        {
            switch (this.Modification)
            {
                case Modification.Year1997: return 1997;
                case Modification.Year2001: return 2001;
                case Modification.Year2004: return 2004;
                case Modification.Year2010: return 2010;
                case Modification.Year2014: return 2014;
                case Modification.Year2015: return 2015;
                case Modification.Year2017: return 2017;
                case Modification.Year2018: return 2018;
                case Modification.Year2019: return 2019;
                case Modification.Year2020: return 2020;
            }
            return 0;
        }

        /// <summary>
        /// Front is 1 and Back is 2, the same codes that Convertors.GetSideByStr reads and that the
        /// picture queries test; anything else gives 0.
        /// </summary>
        public Int64 GetSideLong()
        {
            switch (this.Side)
            {
                case Side.Front: return 1;
                case Side.Back: return 2;

            }
            return 0;
        }

        /// <summary>
        /// Example: Bnk100, Year2004, Front gives "100 (2004) - Лицо"; any side other than Front
        /// gets the back label.
        /// </summary>
        public string GetBnkFullName()
        {
            var side = this.Side == Side.Front ? "Лицо" : "Оборот";
            return $"{GetNominalLong()} ({GetModificationLong()}) - {side}";
        }
    }
}
