using System;
using UnityEngine;

/// <summary>
/// Holds a scene reference together with its name, so code can load a scene by string.
/// </summary>
[Serializable]
public class SceneField
{
    [SerializeField]
    private UnityEngine.Object m_SceneAsset;

    [SerializeField]
    private string m_SceneName = string.Empty;
    public string Name {
        get { 
            return m_SceneName; 
        }
    }

    // makes it work with the existing Unity methods (LoadLevel/LoadScene)
    public static implicit operator string(SceneField sceneField)
    {
        return sceneField.Name;
    }
}
