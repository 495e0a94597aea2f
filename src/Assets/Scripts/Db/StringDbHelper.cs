/*
 * Reads localized strings from string_res in the language returned by
 * AppResources.GetCurrentLanguage and attaches the audio file paths linked to each string.
 * GetString handles a single id and GetStringResourcesByIds handles a batch. Both first fetch the
 * string_to_audio links with GetStringToAudioByIds, then filter them per string and language with
 * GetAudioPaths. StringResource never returns a null Value or AudioPaths.
 */
using Assets.Resources;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
namespace Assets.Scripts.Db
{
    public static class StringDbHelper
    {
        /// <summary>
        /// Получить строку и аудиофайлы строки
        /// </summary>
        public static StringResource GetString(long stringId)
        {
            // The language is read once per call. Only Rus and Eng are handled; any other value
            // leaves Value and AudioPaths at their defaults.
            Language lang = AppResources.GetCurrentLanguage();


            // If no row matches, this object is still returned with only its Id set, an empty
            // Value and no audio paths.
            StringResource stringResource = new StringResource()
            {
                Id = stringId,
            };

            // Links are fetched in both languages; GetAudioPaths later keeps only those for the
            // current one.
            var audioFiles = GetStringToAudioByIds(new List<long>() { stringId });

            IDbConnection dbcon = DbConnection.GetDbConnection();

            string query = string.Format(@"
SELECT string_res.id,
       string_res.rus_string,
       string_res.eng_string
FROM string_res   
WHERE string_res.id={0}", stringId);
            
            using (IDbCommand dbcmd = dbcon.CreateCommand())
            {
                dbcmd.CommandText = query;

                using (IDataReader reader = dbcmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        switch (lang)
                        {
                            case Language.Rus:
                                {
                                    stringResource.Value = reader.GetString(1);
                                    stringResource.AudioPaths = GetAudioPaths(audioFiles, stringId, "Rus");
                                    break;
                                }
                            case Language.Eng:
                                {
                                    stringResource.Value = reader.GetString(2);
                                    stringResource.AudioPaths = GetAudioPaths(audioFiles, stringId, "Eng");
                                    break;
                                }
                        }
                    }
                }
            }
            return stringResource;
        }

        /// <summary>
        /// Returns the link rows for all the given string ids in every language. Empty input
        /// returns at once, so no empty WHERE is ever built.
        /// </summary>
        internal static List<StringToAudio> GetStringToAudioByIds(List<long> stringResourcesIds)
        {
            var resultList = new List<StringToAudio>();

            if (stringResourcesIds.Count == 0)
                return resultList;

            IDbConnection dbcon = DbConnection.GetDbConnection();

            string ids = string.Join(" OR ", stringResourcesIds.Select(id => string.Format(" string_to_audio.id_string = {0} ", id.ToString())).ToArray());

            // order is written in brackets because it is an SQL keyword.
            string query = string.Format(@"
SELECT 
string_to_audio.id,
string_to_audio.id_string,
string_to_audio.id_audio,
string_to_audio.[order],
string_to_audio.language,
audio.audio_path


FROM string_to_audio   
LEFT OUTER JOIN
audio
ON string_to_audio.id_audio = audio.audio_id

WHERE {0}", ids);

            using (IDbCommand dbcmd = dbcon.CreateCommand())
            {
                dbcmd.CommandText = query;

                using (IDataReader reader = dbcmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        StringToAudio item = new StringToAudio();
                        item.Id = reader.GetInt64(0);
                        item.IdString = reader.GetInt64(1);
                        item.IdAudio = reader.GetInt64(2);
                        item.Order = reader.GetInt64(3);
                        item.Language = reader.GetString(4);
                        // The audio table is outer-joined, so a link to a missing audio row gives
                        // a null path column here; such a link is skipped.
                        if (reader.IsDBNull(5)) continue;
                        item.AudioPath = reader.GetString(5);
                        resultList.Add(item);
                    }

                }

            }

            return resultList;
        }

        /// <summary>
        /// Matches the language without regard to case and sorts by Order. For example, for the
        /// same string, links ("ENG", order 2) and ("eng", order 1) with lang "Eng" yield the
        /// order-1 path first.
        /// </summary>
        private static List<string> GetAudioPaths(List<StringToAudio> files, long stringId, string lang)
        {
            return files.Where((item) => item.IdString == stringId && item.Language.ToLower() == lang.ToLower()).OrderBy((item) => item.Order).Select((item) => item.AudioPath).ToList();
        }

        /// <summary>
        /// Ids with no string_res row produce no entry, so callers looking them up by Id get null.
        /// </summary>
        internal static List<StringResource> GetStringResourcesByIds(List<long> stringResourcesIds)
        {
            Language lang = AppResources.GetCurrentLanguage();

            var resultList = new List<StringResource>();

            if (stringResourcesIds.Count == 0)
                return resultList;

            var audioFilesToStrings = GetStringToAudioByIds(stringResourcesIds);

            IDbConnection dbcon = DbConnection.GetDbConnection();

            string ids = string.Join(" OR ", stringResourcesIds.Select(id => string.Format(" string_res.id = {0} ", id.ToString())).ToArray());

            string query = string.Format(@"
SELECT string_res.id,
       string_res.rus_string,
       string_res.eng_string
FROM string_res   
WHERE {0}", ids);

            using (IDbCommand dbcmd = dbcon.CreateCommand())
            {
                dbcmd.CommandText = query;

                using (IDataReader reader = dbcmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        StringResource stringResource = new StringResource();

                        stringResource.Id = reader.GetInt64(0);

                        switch (lang)
                        {
                            case Language.Rus:
                                {
                                    stringResource.Value = reader.GetString(1);
                                    stringResource.AudioPaths = GetAudioPaths(audioFilesToStrings, stringResource.Id, "Rus");

                                    break;
                                }
                            case Language.Eng:
                                {
                                    stringResource.Value = reader.GetString(2);
                                    stringResource.AudioPaths = GetAudioPaths(audioFilesToStrings, stringResource.Id, "Eng");

                                    break;
                                }
                        }

                        // Added even when the language matched no case, in which case its Value is
                        // empty.
                        resultList.Add(stringResource);
                    }

                }

            }

            return resultList;
        }
    }

    public class StringResource
    {
        public long Id;
        private string _value;
        public string Value
        {
            get
            {
                // Never returns null: an unset or null value reads as an empty string.
                return _value ?? string.Empty;
            }
            set
            {
                _value = value;
            }
        }
        /// <summary>
        /// Starts as an empty list. If it is set to null, each get returns a new empty list, so
        /// items added to that list are not kept.
        /// </summary>
        private List<string> _audioPaths = new List<string>();
        public List<string> AudioPaths
        {
            get
            {
                return _audioPaths ?? new List<string>();
            }
            set
            {
                _audioPaths = value;
            }
        }
    }

    /// <summary>
    /// One string_to_audio link joined with its audio path. GetAudioPaths compares Language without
    /// regard to case and uses Order to sort the paths.
    /// </summary>
    public class StringToAudio
    {
        public long Id;
        public long IdString;
        public long IdAudio;
        public string AudioPath;
        public long Order;
        public string Language;

    }
}
