/*
 * Holds a list of GameObjects, reads one component type from each of them, and shows only the
 * first N objects by switching their active state.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class GOsProvider : MonoBehaviour
{
	public List<GameObject> GOs;

    public T[] GetGosComponent<T>() {
        var r = GOs.Select((go) => {            
            return go.GetComponent<T>();
        }).ToArray();

        // Missing components stay in the result as null entries, so its length always matches GOs;
        // this check only logs them and does not remove them.
        if (r.Any((t) => (t == null))) {
            Debug.LogErrorFormat(this, "出现脚本<{0}>为空", typeof(T));
        }

        return r;
    }

    public void SetActiveCount(int count) {
        for (int i = 0; i < GOs.Count; ++i) {
            // With four objects and a count of 2, indices 0 and 1 become active and 2 and 3
            // inactive; a count of zero or less hides them all.
            GOs[i].SetActive(i < count);
        }        
    }
}
