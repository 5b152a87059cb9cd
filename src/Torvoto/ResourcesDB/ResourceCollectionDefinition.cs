/*
 * Settings for a collection: its ID and whether it gets a fallback source.
 */
namespace Torvoto.ResourcesDB
{
    public class ResourceCollectionDefinition
    {
        public string ID;
        public bool HasFallback;
    }
}
