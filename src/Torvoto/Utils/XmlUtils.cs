/*
 * Deserializes XmlSerializer types from a string, a Resources text asset or a file, all through
 * readers built by CreateReaderSettings. Only FromXmlFile catches parse errors; it logs them and
 * returns default(T).
 */
using System.IO;
using System.Xml;
using UnityEngine;

namespace Torvoto.Utils {
    public static class XmlUtils {
        private static XmlReaderSettings CreateReaderSettings()
        {
            // DTDs are parsed, but with no XmlResolver, external entities and DTD files are not
            // fetched.
            return new XmlReaderSettings {
                DtdProcessing = DtdProcessing.Parse,
                XmlResolver = null
            };
        }

        public static T FromXml<T>(this string content)
        {
            var ser = new System.Xml.Serialization.XmlSerializer (typeof(T));
            using (var reader = XmlReader.Create(new StringReader(content), CreateReaderSettings()))
            {
                return (T)ser.Deserialize (reader);
            }
        }

        public static T FromResourcesTextAsset<T>(string path) {
            // The path is relative to a Resources folder and is written without a file extension.
            var text = Resources.Load<TextAsset>(path).text;
            return FromXml<T>(text);
        }

        public static T FromXmlFile<T>(string path) {
            var ser = new System.Xml.Serialization.XmlSerializer(typeof(T));
            // The FileStream is opened outside the try block, so a missing or locked file throws
            // to the caller instead of being logged.
            using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                try {
                    using (var reader = XmlReader.Create(fs, CreateReaderSettings())) {
                        return (T)ser.Deserialize(reader);
                    }
                }
                catch(System.Exception e) {
                    // Includes the inner exception's message when there is one, because
                    // XmlSerializer usually wraps the real parse error.
                    Debug.LogErrorFormat("文件{0}有错误，无法读取:{1}, {2}", path, e.Message, e.InnerException == null? string.Empty: e.InnerException.Message);
                    return default(T);
                }
            }
        }
    }
}
