/*
 * Maps reconciliation code triples "exchange_trans_doc" to mail subjects and descriptions. Both
 * come from a semicolon-separated reference file encoded in Windows-1251, which is loaded into two
 * static dictionaries on the first call that finds subjects null. getSubject takes its three codes
 * from fields 4–6 of an underscore-split file name, while getDescription takes them as arguments.
 * An unknown key is logged as a warning and yields only "SVERKA-" or an empty string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MelveLin.util;

namespace CourierPluginSverka.util
{
    public class SverkaReference
    {
        protected static Dictionary<String, String> subjects = null;
        protected static Dictionary<String, String> descriptions = null;

        public static String getSubject(String filename)
        {
            // For "x_y_z_w_51_01_02.xml" the key is "51_01_02". A name with fewer than seven
            // underscore parts throws on the indexing.
            String[] materials = Path.GetFileNameWithoutExtension(filename).Split("_".ToCharArray());
            String code = materials[4];
            String trans = materials[5];
            String doc = materials[6];

            if (subjects == null)
            {
                loadReference();
            }

            String result = SverkaConsts.ATT_NAME_PREFIX + "-";
            String key = code + "_" + trans + "_" + doc;

            if (subjects.ContainsKey(key))
                result += subjects[key];
            else
                RennefenLogger.warn("Не удалось подобрать сабжект для " + key);

            return result;
        }
        
        //Получение описания в соответствии с типом документа и вариантом п/к "Извещение..."
        public static String getDescription(String exchangeCode, String transCode, String docCode)
        {
            // Testing subjects is enough, because loadReference fills both dictionaries together.
            if (subjects == null)
            {
                loadReference();
            }
            
            String result = "";
            String validationKey = exchangeCode + "_" + transCode + "_" + docCode;
            
            if (descriptions.ContainsKey(validationKey))
                result += descriptions[validationKey];
            else
                RennefenLogger.warn("Не удалось подобрать описание для " + validationKey);
            
            return result;
        }

        private static void loadReference()
        {
            subjects = new Dictionary<string, string>();
            lock (subjects)
            {
                descriptions = new Dictionary<string, string>();  //Инициализация справочника кодов - описаний

                // The relative path resolves against the process working directory. If the file is
                // missing, the exception propagates to the calling getSubject or getDescription.
                String[] lines = File.ReadAllLines("ref/SverkaCodesAndTypes.txt", Encoding.GetEncoding(1251));

                foreach (String b in lines)
                {
                    if (b == "") continue;
                    String[] materials = b.Split(";".ToCharArray());
                    // Each line needs at least seven fields. Fields 0, 2 and 4 form the key, and
                    // the subject becomes field5 + "-" + field3, so the full result is
                    // "SVERKA-<f5>-<f3>".
                    String validationKey = materials[0] + "_" + materials[2] + "_" + materials[4];
                    String result        = materials[5] + "-" + materials[3];
                    String description   = materials[6];

                    try
                    {
                        // For a repeated key, the first Add throws before either dictionary
                        // changes. The earlier line's subject and description are kept, and the
                        // repeat is only logged.
                        subjects.Add(validationKey, result);
                        descriptions.Add(validationKey, description);
                    }
                    catch (Exception e)
                    {
                        RennefenLogger.warn("Ошибка добавления ключа в справочник " +
                                          validationKey + ": " + e.Message);
                    }

                }
            }
        }
    }
}
