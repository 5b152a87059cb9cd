/*
 * Enums listing the source kinds for resource definitions and the resource types.
 */
namespace Torvoto.ResourcesDB
{
    public enum ResourceDefinitionSourceType
    {
        Direct,
        File,
        Resources,
        AssetBundle,
        Web,
    }

    public enum ResourceType
    {
        None,
        Sprite,
        Texture2D,
        AudioSource,
    }
}
