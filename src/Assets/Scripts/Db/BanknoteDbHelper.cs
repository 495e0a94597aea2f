/*
 * Reads banknote records from the SQLite database reached through DbConnection.GetDbConnection and
 * packs them into plain data holders. GetBanknoteData takes either a Banknote, whose enums are
 * turned into numeric strings, or those strings directly. FillBanknoteData then runs its queries
 * in a fixed order: the modification row for the nominal and year, its pictures, the count and
 * list of years for that nominal, and the positioned signs, followed by sorting the signs.
 * GetBanknoteImage and GetBanknoteInfo are separate single-query lookups for pictures and text
 * resources. Loops that fill single fields overwrite them on each row, so with several matching
 * rows the last one wins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Mono.Data.Sqlite;
using UnityEngine;

namespace Assets.Scripts.Db
{
    public static class BanknoteDbHelper
    {
        /// <summary>
        /// A bnkSide of "1" selects the front, so pic_a becomes ImagePath; any other value swaps
        /// the columns so that pic_r becomes ImagePath. With no matching row, the paths stay null
        /// and BnkSize stays zero.
        /// </summary>
        public static BanknoteImage GetBanknoteImage(long modificationId, string bnkSide)
        {
            BanknoteImage banknoteInfo = new BanknoteImage
            {
                ModificationId = modificationId,
                BnkSide = bnkSide,
                BnkSize = new Vector2()
            };
            System.Data.IDbConnection dbConnection = DbConnection.GetDbConnection();

            // Only pictures with light code 'vl' are read; the left join keeps picture rows even
            // when no modification row matches.
            string sql = $"SELECT \r\npic_a, \r\npic_r,\r\n\r\npic_a_transparentmask, \r\npic_r_transparentmask,\r\n\r\nmodification.bnk_size_width, \r\nmodification.bnk_size_height\r\n\r\nFROM picture AS p\r\nLEFT OUTER JOIN modification ON p.modification_id = modification.modification_id                 \r\n                    WHERE p.modification_id = '{modificationId}'\r\n                    AND p.pic_light_code = 'vl' ";
            using (System.Data.IDbCommand dbcmdModification = dbConnection.CreateCommand())
            {
                dbcmdModification.CommandText = sql;
                using (System.Data.IDataReader reader = dbcmdModification.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        banknoteInfo.ImagePath = reader.GetString(bnkSide == "1" ? 0 : 1);
                        banknoteInfo.BackImagePath = reader.GetString(bnkSide == "1" ? 1 : 0);
                        banknoteInfo.FrontTransparentMask = DbConverter.GetNullString(reader.GetValue(bnkSide == "1" ? 2 : 3));
                        banknoteInfo.BackTransparentMask = DbConverter.GetNullString(reader.GetValue(bnkSide == "1" ? 3 : 2));
                        // BnkSize is a field, so its x and y can be set in place even though
                        // Vector2 is a struct.
                        banknoteInfo.BnkSize.x = Convert.ToInt32(reader.GetValue(4));
                        banknoteInfo.BnkSize.y = Convert.ToInt32(reader.GetValue(5));

                    }
                }
            }
            return banknoteInfo;
        }

        /// <summary>
        /// Example: Bnk100, Year2004, Front becomes the strings "100", "2004" and "1".
        /// </summary>
        internal static DbBanknoteData GetBanknoteData(Banknote banknote)
        {
            return GetBanknoteData(banknote.GetNominalLong().ToString(), 
                banknote.GetModificationLong().ToString(), banknote.GetSideLong().ToString());
        }

        public static DbBanknoteData GetBanknoteData(string nominal, string modification, string side)
        {
            DbBanknoteData banknoteInfo = new DbBanknoteData();

            FillBanknoteData(banknoteInfo, nominal, modification, side);

            return banknoteInfo;
        }

        /// <summary>
        /// Null values are sent as an empty string rather than as a database null.
        /// </summary>
        private static void AddParameter(System.Data.IDbCommand command, string name, object value)
        {
            System.Data.IDbDataParameter parameter = command.CreateParameter();
            parameter.ParameterName = name;
            parameter.Value = value ?? string.Empty;
            command.Parameters.Add(parameter);
        }

        /// <summary>
        /// Later queries depend on earlier ones. The picture and sign queries use the
        /// modification_id found by the first query, which stays 0 when no modification matches.
        /// The years array is sized by the count query before it is filled.
        /// </summary>
        private static void FillBanknoteData(DbBanknoteData banknoteInfo, string nominal, string modification, string side)
        {
            System.Data.IDbConnection dbConnection = DbConnection.GetDbConnection();


            string sql = "SELECT modification_fullname, modification_polymer, modification_id,        bnk_size_width, bnk_size_height FROM modification AS m JOIN nominal AS n ON n.nominal_id = m.nominal_id WHERE n.nominal_value = @nominal   AND m.modification_year = @modification";
            using (System.Data.IDbCommand dbcmdModification = dbConnection.CreateCommand())
            {
                dbcmdModification.CommandText = sql;
                AddParameter(dbcmdModification, "@nominal", nominal);
                AddParameter(dbcmdModification, "@modification", modification);
                using (System.Data.IDataReader reader = dbcmdModification.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // modification_fullname holds an integer id that StringDbHelper.GetString
                        // resolves to a StringResource.
                        banknoteInfo.modification_fullname = StringDbHelper.GetString(Convert.ToInt32(reader.GetValue(0)));
                        banknoteInfo.modification_polymer = reader.GetBoolean(1);
                        banknoteInfo.modification_id = reader.GetInt64(2);
                        banknoteInfo.bnkSize.x = Convert.ToInt32(reader.GetValue(3));
                        banknoteInfo.bnkSize.y = Convert.ToInt32(reader.GetValue(4));

                    }
                }
            }

            sql = $"SELECT p.pic_a, p.pic_r,\r\np.pic_a_transparentmask, p.pic_r_transparentmask\r\n\r\nFROM picture AS p \r\nWHERE p.modification_id = '{banknoteInfo.modification_id}' \r\n      AND p.pic_light_code = 'vl'";
            using (System.Data.IDbCommand dbcmdModification = dbConnection.CreateCommand())
            {
                dbcmdModification.CommandText = sql;
                using (System.Data.IDataReader reader = dbcmdModification.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        banknoteInfo.pic_a = reader.GetString(0);
                        banknoteInfo.pic_r = reader.GetString(1);
                        banknoteInfo.pic_a_transparentmask = DbConverter.GetNullString(reader.GetValue(2));
                        banknoteInfo.pic_r_transparentmask = DbConverter.GetNullString(reader.GetValue(3));
                    }
                }
            }

            // Counts every modification of the nominal regardless of year, so Modifications lists
            // all years offered for this face value.
            sql = "SELECT count(modification_year) FROM modification AS m JOIN nominal AS n ON n.nominal_id = m.nominal_id WHERE n.nominal_value = @nominal ";

            long count = 0;
            using (System.Data.IDbCommand dbcmdModification = dbConnection.CreateCommand())
            {
                dbcmdModification.CommandText = sql;
                AddParameter(dbcmdModification, "@nominal", nominal);
                using (System.Data.IDataReader reader = dbcmdModification.ExecuteReader())
                {

                    while (reader.Read())
                    {
                        count = reader.GetInt32(0);
                    }
                }
            }

            // The array is sized before the years query; the index i below relies on that query
            // returning the same number of rows as the count.
            banknoteInfo.Modifications = new long[count];

            sql = "SELECT modification_year FROM modification AS m JOIN nominal AS n ON n.nominal_id = m.nominal_id WHERE n.nominal_value = @nominal ";

            using (System.Data.IDbCommand dbcmdModification = dbConnection.CreateCommand())
            {
                dbcmdModification.CommandText = sql;
                AddParameter(dbcmdModification, "@nominal", nominal);
                using (System.Data.IDataReader reader = dbcmdModification.ExecuteReader())
                {
                    int i = 0;
                    while (reader.Read())
                    {
                        banknoteInfo.Modifications[i] = reader.GetInt64(0);
                        i++;
                    }
                }
            }

            //positions of signs

            sql = $"SELECT sign_side, sign_type_id, sign_id, sign_x, sign_y \r\n                      FROM sign AS s\r\n                      WHERE s.modification_id = '{banknoteInfo.modification_id}'\r\n                            AND sign_x IS NOT NULL AND sign_y IS NOT NULL\r\n                            AND (is_hide is null OR is_hide=0)";
            // Only signs with both coordinates set that are not hidden (is_hide null or 0) are
            // read.
            using (System.Data.IDbCommand dbcmdSignsPositions = dbConnection.CreateCommand())
            {
                dbcmdSignsPositions.CommandText = sql;
                using (System.Data.IDataReader reader = dbcmdSignsPositions.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        int signSide = reader.GetInt32(0);

                        Sign newSign = new Sign();
                        newSign.Type = reader.GetInt64(1);
                        // Type keeps the raw id for sorting, while SignType casts the same column
                        // to the enum.
                        newSign.SignType = (SignType)reader.GetInt64(1);
                        newSign.Id = reader.GetInt64(2);
                        newSign.X = reader.GetFloat(3);
                        newSign.Y = reader.GetFloat(4);

                        // Side 1 is the front; every other sign_side value goes to SignsBottom.
                        if (signSide == 1)
                        {
                            banknoteInfo.SignsFront.Add(newSign);
                        }
                        else
                        {
                            banknoteInfo.SignsBottom.Add(newSign);
                        }
                    }
                }
            }

            // Signs are grouped by type and, within a type, ordered by the value
            // SignDbHelper.GetSignLengthFromLeftTopCorner gives for their coordinates.
            banknoteInfo.SignsFront = banknoteInfo.SignsFront
                                        .OrderBy(item => item.Type)
                                        .ThenBy(item => SignDbHelper.GetSignLengthFromLeftTopCorner(item.X, item.Y))
                                        .ToList();

            banknoteInfo.SignsBottom = banknoteInfo.SignsBottom
                                        .OrderBy(item => item.Type)
                                        .ThenBy(item => SignDbHelper.GetSignLengthFromLeftTopCorner(item.X, item.Y))
                                        .ToList();
        }

        /// <summary>
        /// Only the two text resources are read. Both columns hold ids resolved through
        /// StringDbHelper.GetString, and with no matching row both fields stay null.
        /// </summary>
        public static BanknoteInfo GetBanknoteInfo(string nominal, string modification)
        {
            BanknoteInfo banknoteInfo = new BanknoteInfo();
            System.Data.IDbConnection dbConnection = DbConnection.GetDbConnection();

            string sql = "SELECT modification_fullname, modification_description FROM modification AS m JOIN nominal AS n ON n.nominal_id = m.nominal_id WHERE n.nominal_value = @nominal   AND m.modification_year = @modification";
            using (System.Data.IDbCommand dbcmdModification = dbConnection.CreateCommand())
            {
                dbcmdModification.CommandText = sql;
                AddParameter(dbcmdModification, "@nominal", nominal);
                AddParameter(dbcmdModification, "@modification", modification);
                using (System.Data.IDataReader reader = dbcmdModification.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        banknoteInfo.modification_fullname = StringDbHelper.GetString(Convert.ToInt32(reader.GetValue(0)));
                        banknoteInfo.modification_description = StringDbHelper.GetString(Convert.ToInt32(reader.GetValue(1)));
                    }
                }
            }
            return banknoteInfo;
        }
    }

    /// <summary>
    /// Text resources for one modification, filled by GetBanknoteInfo.
    /// </summary>
    public class BanknoteInfo
    {
        public StringResource modification_fullname;
        public StringResource modification_description;
    }

    /// <summary>
    /// Everything FillBanknoteData gathers for one nominal and year; the constructor creates the
    /// sign lists so the sign query can add to them directly.
    /// </summary>
    public class DbBanknoteData
    {
        public StringResource modification_fullname;
        public bool modification_polymer;
        public long modification_id;

        /// <summary>
        /// pic_a and pic_r are stored as read, without the side swap that GetBanknoteImage applies;
        /// the mask strings are empty rather than null when their column is null.
        /// </summary>
        public string pic_a,
            pic_r,
            pic_a_transparentmask,
            pic_r_transparentmask;

        public Vector2 bnkSize;

        public DbBanknoteData()
        {
            SignsFront = new List<Sign>();
            SignsBottom = new List<Sign>();

            bnkSize = new Vector2();
        }

        /// <summary>
        /// Years of every modification of this nominal, in the order the query returns them.
        /// </summary>
        public long[] Modifications { get; internal set; }
        public List<Sign> SignsFront { get; internal set; }
        public List<Sign> SignsBottom { get; internal set; }
    }

    /// <summary>
    /// Pictures and size for one side of a modification, with ImagePath holding the requested side
    /// and BackImagePath the other.
    /// </summary>
    public class BanknoteImage
    {
        public long ModificationId;
        public string BnkSide;
        public string ImagePath;
        public string BackImagePath;
        public string FrontTransparentMask;
        public string BackTransparentMask;
        public Vector2 BnkSize;
    }
}
