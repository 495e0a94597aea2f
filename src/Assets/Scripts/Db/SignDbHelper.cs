/*
 * Loads the sign rows of one modification from the database and fills in each sign's linked
 * resources and localized strings. The public GetSignInfoItemsForBnk overloads all call one
 * private method. That method queries the sign table, then runs one batched query for sign
 * resources and one, through StringDbHelper, for string resources, and attaches the results to
 * each row. The rows are finally sorted by a weighted distance from the point (1, 0).
 * SignInfoResult and SignResource hold the row data and turn nullable columns into Unity vectors
 * with fixed defaults.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using UnityEngine;
namespace Assets.Scripts.Db
{
    /// <summary>
    /// Each method gets its connection from DbConnection.GetDbConnection and disposes only the
    /// commands and readers it creates; the connection object itself is not disposed here.
    /// </summary>
    public static class SignDbHelper
    {
        public static long GetSignModificationId(long signId)
        {
            // Stays -1 when no sign row matches. If several rows match, the last one read wins,
            // because each read overwrites the value.
            long sign_modification_id = -1;

            IDbConnection dbcon = DbConnection.GetDbConnection();

            string query = string.Format(@"
SELECT     
    s.modification_id   
FROM sign AS s
WHERE s.sign_id = '{0}'", signId);

            using (IDbCommand dbcmd = dbcon.CreateCommand())
            {
                dbcmd.CommandText = query;

                using (IDataReader reader = dbcmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        sign_modification_id = reader.GetInt64(0);
                    }
                }
            }

            return sign_modification_id;
        }


        /// <summary>
        /// Получает знак указанного типа заданной стороны относительно указанной модификации
        /// </summary>
        public static List<SignInfoResult> GetSignInfoItemsForBnkByType(long modificationId, string bnkSide, long signId)
        {
            // Limits the result to one side and to the type of the given sign; the private
            // overload explains how that type is resolved from the sign id.
            return GetSignInfoItemsForBnk(modificationId, bnkSide, signId);
        }
        /// <summary>
        /// Получает все знаки указанного типа относительно указанной модификации
        /// </summary>
        public static List<SignInfoResult> GetSignInfoItemsForBnkByType(long modificationId, long signId)
        {
            // A null side leaves out the side clause, so signs on every side are returned.
            return GetSignInfoItemsForBnk(modificationId, null, signId);
        }
        /// <summary>
        /// Получает все знаки заданной стороны относительно указанной модификации
        /// </summary>
        public static List<SignInfoResult> GetSignInfoItemsForBnk(long modificationId, string bnkSide)
        {
            // A null sign id leaves out the type clause, so all sign types on the given side are
            // returned.
            return GetSignInfoItemsForBnk(modificationId, bnkSide, null);
        }
        /// <summary>
        /// Получить все ресурсы знака для указанного типа, стороны и модификации
        /// </summary>
        private static List<SignInfoResult> GetSignInfoItemsForBnk(long modificationId, string bnkSide, long? signId)
        {
            // Builds the filtered query and reads each row, then resolves linked resources and
            // strings in two batched lookups. It returns the rows sorted by
            // GetSignLengthFromLeftTopCorner, and an unknown modification gives an empty list.
            List<SignInfoResult> resultList = new List<SignInfoResult>();

            IDbConnection dbcon = DbConnection.GetDbConnection();
            // The optional AND clauses below are appended after this WHERE. The column order of
            // this SELECT must stay in step with the index++ reads in the loop.
            string query = string.Format(@"
SELECT 
    s.sign_id,
    st.sign_type_description,     
    s.sign_name, 
    s.sign_description,
    s.sign_side, 
    s.sign_type_id, 
    s.modification_id,
    s.sign_x, 
    s.sign_y, 
    s.sign_min_x, 
    s.sign_min_y, 
    s.sign_max_x, 
    s.sign_max_y,

    s.sign_show_type,
    s.sign_res1,
    s.sign_res2,
    s.sign_res3,
    s.sign_res4,
    s.sign_res5,
    s.sign_res6,
    s.sign_res7,
    s.sign_view_rotate_angle,
    s.sign_loupe_scale_value,
    s.is_hide,
    s.sign_scale_value

FROM sign AS s
JOIN sign_type AS st 
    ON st.sign_type_id = s.sign_type_id
WHERE s.modification_id = {0}
", modificationId);

            // указана сторона
            if (bnkSide != null)
            {
                // The side is sent as a named parameter, which the command block binds under the
                // same @bnkSide name.
                query += @"
AND s.sign_side=@bnkSide";
            }

            // указан тип знака
            if (signId.HasValue)
            {
                // The filter works by type, not by sign: the given sign's sign_type_id is looked
                // up, so every sign of that type in the modification is returned.
                long signType = GetSignTypeById(dbcon, signId.Value);

                // GetSignTypeById returns -1 when the sign id has no row, so then no type clause
                // is added and all types of the modification come back.
                if (signType > 0)
                    query += string.Format(@"
AND s.sign_type_id = {0}
", signType);
            }

            using (IDbCommand dbcmd = dbcon.CreateCommand())
            {
                dbcmd.CommandText = query;

                // The parameter is bound under exactly the same condition that appended the
                // @bnkSide clause, so clause and parameter always appear together.
                if (bnkSide != null)
                {
                    IDbDataParameter sideParameter = dbcmd.CreateParameter();
                    sideParameter.ParameterName = "@bnkSide";
                    sideParameter.Value = bnkSide;
                    dbcmd.Parameters.Add(sideParameter);
                }

                using (IDataReader reader = dbcmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        SignInfoResult signInfoItemResult = new SignInfoResult();
                        // The reads depend on the SELECT column order, so inserting a column above
                        // shifts every later index. Nullable columns go through DbConverter, while
                        // the id, side, type, modification and coordinate columns are read
                        // directly.
                        int index = 0;
                        signInfoItemResult.sign_id = reader.GetInt64(index++);
                        signInfoItemResult.sign_type_description_resid = DbConverter.GetNullLong(reader.GetValue(index++));
                        signInfoItemResult.sign_name_resid = DbConverter.GetNullLong(reader.GetValue(index++));
                        signInfoItemResult.sign_description_resid = DbConverter.GetNullLong(reader.GetValue(index++));
                        signInfoItemResult.sign_side = reader.GetInt64(index++);
                        signInfoItemResult.sign_type_id = reader.GetInt64(index++);
                        signInfoItemResult.modification_id = reader.GetInt64(index++);
                        signInfoItemResult.sign_x = reader.GetFloat(index++);
                        signInfoItemResult.sign_y = reader.GetFloat(index++);
                        signInfoItemResult.sign_min_x = reader.GetFloat(index++);
                        signInfoItemResult.sign_min_y = reader.GetFloat(index++);
                        signInfoItemResult.sign_max_x = reader.GetFloat(index++);
                        signInfoItemResult.sign_max_y = reader.GetFloat(index++);
                        signInfoItemResult.sign_show_type = DbConverter.GetNullLong(reader.GetValue(index++));
                        signInfoItemResult.sign_res1_id = DbConverter.GetNullLong(reader.GetValue(index++));
                        signInfoItemResult.sign_res2_id = DbConverter.GetNullLong(reader.GetValue(index++));
                        signInfoItemResult.sign_res3_id = DbConverter.GetNullLong(reader.GetValue(index++));
                        signInfoItemResult.sign_res4_id = DbConverter.GetNullLong(reader.GetValue(index++));
                        signInfoItemResult.sign_res5_id = DbConverter.GetNullLong(reader.GetValue(index++));
                        signInfoItemResult.sign_res6_id = DbConverter.GetNullLong(reader.GetValue(index++));
                        signInfoItemResult.sign_res7_id = DbConverter.GetNullLong(reader.GetValue(index++));
                        signInfoItemResult.sign_view_rotate_angle = DbConverter.GetNullFloat(reader.GetValue(index++));
                        signInfoItemResult.sign_loupe_scale_value = DbConverter.GetNullFloat(reader.GetValue(index++));
                        signInfoItemResult.is_hide = DbConverter.GetBool(reader.GetValue(index++));
                        signInfoItemResult.sign_scale_value = DbConverter.GetNullFloat(reader.GetValue(index++));
                        resultList.Add(signInfoItemResult);
                    }
                }
            }


            // Enumerable.OrderBy is a stable sort, so this type and show-type order survives the
            // later distance sort only as a tie-breaker.
            resultList = resultList
                .OrderBy((item) => item.sign_type_id)
                .ThenBy((item) => item.sign_show_type)
                .ToList();


            // Ids are gathered first so that each kind of lookup runs as one query for all rows,
            // not one query per row. Duplicate ids are kept and simply repeat in the OR clause.
            List<long> stringResourcesIds = new List<long>();
            List<long> signRezIds = new List<long>();

            foreach (var signInfoRezItem in resultList)
            {
                if (signInfoRezItem.sign_res1_id != null)
                    signRezIds.Add(signInfoRezItem.sign_res1_id.Value);

                if (signInfoRezItem.sign_res2_id != null)
                    signRezIds.Add(signInfoRezItem.sign_res2_id.Value);

                if (signInfoRezItem.sign_res3_id != null)
                    signRezIds.Add(signInfoRezItem.sign_res3_id.Value);

                if (signInfoRezItem.sign_res4_id != null)
                    signRezIds.Add(signInfoRezItem.sign_res4_id.Value);

                if (signInfoRezItem.sign_res5_id != null)
                    signRezIds.Add(signInfoRezItem.sign_res5_id.Value);

                if (signInfoRezItem.sign_res6_id != null)
                    signRezIds.Add(signInfoRezItem.sign_res6_id.Value);

                if (signInfoRezItem.sign_res7_id != null)
                    signRezIds.Add(signInfoRezItem.sign_res7_id.Value);

                // The type description, name and description ids all go into one list because they
                // share the string_res table.
                if (signInfoRezItem.sign_type_description_resid != null)
                    stringResourcesIds.Add(signInfoRezItem.sign_type_description_resid.Value);

                if (signInfoRezItem.sign_description_resid != null)
                    stringResourcesIds.Add(signInfoRezItem.sign_description_resid.Value);


                if (signInfoRezItem.sign_name_resid != null)
                    stringResourcesIds.Add(signInfoRezItem.sign_name_resid.Value);
            }

            // Both helpers return an empty list when given no ids, so rows without any links just
            // keep null references.
            var stringResources = StringDbHelper.GetStringResourcesByIds(stringResourcesIds);
            var signresources = GetSignResourceByIds(signRezIds);

            // обработка результирующей таблицы
            foreach (var signInfoRezItem in resultList)
            {
                // If a resource id has no matching sign_res row, the slot stays null even though
                // its id is set.
                if (signInfoRezItem.sign_res1_id != null)
                    signInfoRezItem.sign_res1 = signresources.FirstOrDefault((o) => o.sign_res_id == signInfoRezItem.sign_res1_id && signInfoRezItem.sign_res1_id != null);

                if (signInfoRezItem.sign_res2_id != null)
                    signInfoRezItem.sign_res2 = signresources.FirstOrDefault((o) => o.sign_res_id == signInfoRezItem.sign_res2_id && signInfoRezItem.sign_res2_id != null);

                if (signInfoRezItem.sign_res3_id != null)
                    signInfoRezItem.sign_res3 = signresources.FirstOrDefault((o) => o.sign_res_id == signInfoRezItem.sign_res3_id && signInfoRezItem.sign_res3_id != null);

                if (signInfoRezItem.sign_res4_id != null)
                    signInfoRezItem.sign_res4 = signresources.FirstOrDefault((o) => o.sign_res_id == signInfoRezItem.sign_res4_id && signInfoRezItem.sign_res4_id != null);

                if (signInfoRezItem.sign_res5_id != null)
                    signInfoRezItem.sign_res5 = signresources.FirstOrDefault((o) => o.sign_res_id == signInfoRezItem.sign_res5_id && signInfoRezItem.sign_res5_id != null);

                if (signInfoRezItem.sign_res6_id != null)
                    signInfoRezItem.sign_res6 = signresources.FirstOrDefault((o) => o.sign_res_id == signInfoRezItem.sign_res6_id && signInfoRezItem.sign_res6_id != null);

                if (signInfoRezItem.sign_res7_id != null)
                    signInfoRezItem.sign_res7 = signresources.FirstOrDefault((o) => o.sign_res_id == signInfoRezItem.sign_res7_id && signInfoRezItem.sign_res7_id != null);

                // Only the type description is stored as plain text; the name and description keep
                // the whole StringResource, audio paths included. A string id with no row found
                // leaves the field unchanged.
                var signTypeDescription = stringResources.FirstOrDefault((o) => o.Id == signInfoRezItem.sign_type_description_resid && signInfoRezItem.sign_type_description_resid != null);
                if (signTypeDescription != null)
                    signInfoRezItem.sign_type_description = signTypeDescription.Value;


                var signName = stringResources.FirstOrDefault((o) => o.Id == signInfoRezItem.sign_name_resid && signInfoRezItem.sign_name_resid != null);
                if (signName != null)
                    signInfoRezItem.sign_name = signName;

                var signDescription = stringResources.FirstOrDefault((o) => o.Id == signInfoRezItem.sign_description_resid && signInfoRezItem.sign_description_resid != null);
                if (signDescription != null)
                    signInfoRezItem.sign_description = signDescription;
            }


            // The final order is by ascending distance from (1, 0) with y weighted; signs at equal
            // distance keep the type and show-type order set above.
            resultList = resultList.OrderBy((item) => GetSignLengthFromLeftTopCorner(item.sign_x, item.sign_y)).ToList();
            return resultList;
        }

        /// <summary>
        /// Distance from the point (1, 0) after scaling y by 2.25. For signX = 0.6 and signY = 0.2:
        /// underX = 0.4 and underY = 0.45, so the result is sqrt(0.16 + 0.2025) ≈ 0.602. A sign at
        /// (1, 0) gives 0 and sorts first.
        /// </summary>
        internal static double GetSignLengthFromLeftTopCorner(float signX, float signY)
        {
            float underX = 1 - signX;
            double underY = 2.25 * signY;

            return Math.Sqrt(underX * underX + underY * underY);
        }

        /// <summary>
        /// Returns the sign_type_id of the given sign, or -1 when no row matches. It uses the
        /// connection passed in by the caller instead of fetching one again.
        /// </summary>
        private static long GetSignTypeById(IDbConnection dbcon, long signId)
        {
            string query = string.Format(@"
SELECT 
sign_type_id
FROM sign
WHERE sign_id = {0}
", signId);

            long signType = -1;
            using (IDbCommand dbcmd = dbcon.CreateCommand())
            {
                dbcmd.CommandText = query;

                using (IDataReader reader = dbcmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        signType = reader.GetInt64(0);
                    }
                }
            }
            return signType;
        }

        private static List<SignResource> GetSignResourceByIds(List<long> signResourceIds)
        {
            var resultList = new List<SignResource>();

            // Returning early for no ids means the query never ends in an empty WHERE.
            if (signResourceIds.Count == 0)
                return resultList;

            IDbConnection dbcon = DbConnection.GetDbConnection();

            // Ids are joined into an OR chain; for example, [5, 9] gives res.sign_res_id = 5 OR
            // res.sign_res_id = 9. Ids without a row are simply absent from the result.
            string ids = string.Join(" OR ", signResourceIds.Select(id => string.Format(" res.sign_res_id = {0} ", id.ToString())).ToArray());

            string query = string.Format(@"
SELECT 
res.sign_res_id,
res.res_path,
res.pos_x,
res.pos_y,
res.pos_z,
res.width,
res.height,
res.scale_x,
res.scale_y,
res.scale_z,
res.move_min_x,
res.move_min_y,
res.move_max_x,
res.move_max_y,

res.pivot_x,
res.pivot_y,

res.layer

FROM sign_res AS res

WHERE {0}", ids);

            using (IDbCommand dbcmd = dbcon.CreateCommand())
            {
                dbcmd.CommandText = query;

                using (IDataReader reader = dbcmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Fixed indexes follow the SELECT order. res_path is read as a required
                        // string, and every later column goes through DbConverter and may be null.
                        resultList.Add(new SignResource()
                        {
                            sign_res_id = reader.GetInt64(0),
                            res_path = reader.GetString(1),
                            pos_x = DbConverter.GetNullFloat(reader.GetValue(2)),
                            pos_y = DbConverter.GetNullFloat(reader.GetValue(3)),
                            pos_z = DbConverter.GetNullFloat(reader.GetValue(4)),
                            width = DbConverter.GetNullFloat(reader.GetValue(5)),
                            height = DbConverter.GetNullFloat(reader.GetValue(6)),
                            scale_x = DbConverter.GetNullFloat(reader.GetValue(7)),
                            scale_y = DbConverter.GetNullFloat(reader.GetValue(8)),
                            scale_z = DbConverter.GetNullFloat(reader.GetValue(9)),
                            move_min_x = DbConverter.GetNullFloat(reader.GetValue(10)),
                            move_min_y = DbConverter.GetNullFloat(reader.GetValue(11)),
                            move_max_x = DbConverter.GetNullFloat(reader.GetValue(12)),
                            move_max_y = DbConverter.GetNullFloat(reader.GetValue(13)),
                            pivot_x = DbConverter.GetNullFloat(reader.GetValue(14)),
                            pivot_y = DbConverter.GetNullFloat(reader.GetValue(15)),
                            layer = DbConverter.GetNullLong(reader.GetValue(16))
                        });
                    }
                }
            }

            return resultList;
        }
    }

    /// <summary>
    /// Holds one joined sign row plus the resources and strings that GetSignInfoItemsForBnk
    /// attaches to it. The *_resid and sign_resN_id fields are the raw keys; the matching object
    /// fields are filled in afterwards.
    /// </summary>
    public class SignInfoResult
    {
        public long sign_id;
        public long? sign_type_description_resid;
        public string sign_type_description;
        public long? sign_name_resid;
        public StringResource sign_name;
        public long? sign_description_resid;
        public StringResource sign_description;
        public long sign_side;
        public long sign_type_id;
        public long modification_id;
        public float sign_x;
        public float sign_y;
        public float sign_min_x;
        public float sign_min_y;
        public float sign_max_x;
        public float sign_max_y;
        public long? sign_show_type;
        public long? sign_res1_id;
        public long? sign_res2_id;
        public long? sign_res3_id;
        public long? sign_res4_id;
        public long? sign_res5_id;
        public long? sign_res6_id;
        public long? sign_res7_id;
        public float? sign_view_rotate_angle;
        public float? sign_loupe_scale_value;
        public float? sign_scale_value;
        public bool is_hide;
        public SignResource sign_res1;
        public SignResource sign_res2;
        public SignResource sign_res3;
        public SignResource sign_res4;
        public SignResource sign_res5;
        public SignResource sign_res6;
        public SignResource sign_res7;
        /// <summary>
        /// The long id is cast to int first, so it is cut to 32 bits before the enum conversion.
        /// </summary>
        public SignType SignType => (SignType)(int)sign_type_id;

        /// <summary>
        /// Width comes from the y span and height from the x span, each times a fixed factor. For
        /// example, sign_min_y = 0.1 and sign_max_y = 0.2 give a width of 0.1 * 1800 = 180.
        /// </summary>
        public float SignWidth
        {
            get
            {
                return (sign_max_y - sign_min_y) * 1800;
            }
        }
        /// <summary>
        /// For sign_min_x = 0.3 and sign_max_x = 0.5, the height is 0.2 * 800 = 160.
        /// </summary>
        public float SignHeight
        {
            get
            {
                return (sign_max_x - sign_min_x) * 800;
            }
        }

        /// <summary>
        /// Always holds seven entries in slot order 1 to 7, with null for unset or unresolved
        /// slots, so an index still maps to its slot. A new list is built on every get.
        /// </summary>
        public List<SignResource> SignResources
        {
            get
            {
                var resultList = new List<SignResource>();

                resultList.Add(sign_res1);
                resultList.Add(sign_res2);
                resultList.Add(sign_res3);
                resultList.Add(sign_res4);
                resultList.Add(sign_res5);
                resultList.Add(sign_res6);
                resultList.Add(sign_res7);

                return resultList;
            }
        }

        /// <summary>
        /// Drops the null slots, so positions in this list no longer match slot numbers.
        /// </summary>
        public List<SignResource> NotNullSignResources => SignResources.Where(o => o != null).ToList();

        internal Vector3 GetLoupeScale()
        {
            // A null loupe scale gives a uniform 3 on every axis; otherwise the stored value is
            // used for all three axes.
            return new Vector3(sign_loupe_scale_value ?? 3, sign_loupe_scale_value ?? 3, sign_loupe_scale_value ?? 3);
        }

        internal float GetScaleValue()
        {

            // Null, zero, negative and tiny values up to 0.0001 all fall back to 1; for example, 0
            // gives 1 and 0.5 stays 0.5.
            var result = sign_scale_value != null && sign_scale_value > 0.0001 ? sign_scale_value.Value : 1f;

            return result;
        }
    }

    /// <summary>
    /// Holds one sign_res row. The getters below turn null columns into defaults, 0 for position,
    /// pivot, size and layer and 1 for scale, so a partly filled row still gives usable vectors.
    /// </summary>
    public class SignResource
    {
        public long sign_id;
        public long sign_res_id;
        public string res_path;
        public float? pos_x;
        public float? pos_y;
        public float? pos_z;
        public float? width;
        public float? height;
        public float? scale_x;
        public float? scale_y;
        public float? scale_z;
        public float? move_min_x;
        public float? move_min_y;
        public float? move_max_x;
        public float? move_max_y;
        public float? pivot_x;
        public float? pivot_y;
        public long? layer;

        public Vector3 GetPosition()
        {
            return new Vector3(pos_x ?? 0, pos_y ?? 0, pos_z ?? 0);
        }

        public Vector2 GetPivot()
        {
            return new Vector2(pivot_x ?? 0, pivot_y ?? 0);
        }

        public Vector2 GetSize()
        {
            return new Vector2(width ?? 0, height ?? 0);
        }

        internal Vector3 GetScale()
        {
            return new Vector3(scale_x ?? 1, scale_y ?? 1, scale_z ?? 1);
        }

        internal long GetLayer()
        {
            return layer ?? 0;
        }
    }
}
