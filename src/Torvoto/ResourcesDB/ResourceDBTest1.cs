/*
 * Exercises the resource database once on wake: it parses an inline definition, builds the
 * database, stores a string under collection Test and id Hello, reads it back and logs it.
 */
using UnityEngine;
using Torvoto.Utils;

namespace Torvoto.ResourcesDB
{
    public class ResourceDBTest1 : MonoBehaviour
    {
        /// <summary>
        /// No IsLanguageDependent element is given, so it stays false and LanguageCount 1 passes
        /// Validate.
        /// </summary>
        string _xml = @"
<ResourceDatabase>
    <LanguageCount>1</LanguageCount>
    <Collections>
        <Collection>
             <ID>Test</ID>
        </Collection>
    </Collections>
</ResourceDatabase>
";

        void Awake()
        {
            var def = _xml.FromXml<ResourceDatabaseDefinition>();
            var db = ResourceDatabase.Create(def);
            db.AddResourceDirect("Test", "Hello", "How you doing?");
            var res = db.GetResource("Test", "Hello");
            Debug.LogFormat("The resource is {0}", res);
        }
    }

}
