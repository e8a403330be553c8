/*
 * Keeps one persistent copy: on Awake it destroys other game objects that hold the watched
 * component type plus a handler, then survives scene loads.
 */
using UnityEngine;

public class DontDestroyHandler : MonoBehaviour
{
    public MonoBehaviour behaviour;

    private void Awake()
    {
        // With no behaviour set, nothing is destroyed and this object is not kept across loads.
        if(behaviour == null)
        {
            return;
        }

        Object[] res = FindObjectsOfType(behaviour.GetType());

        if(res != null && res.Length > 1)
        {
            DontDestroyHandler dd;
            foreach(Object c in res)
            {
                dd = (c as MonoBehaviour).gameObject.GetComponent<DontDestroyHandler>();

                if(dd != null && !dd.Equals(this))
                {
                    Destroy(dd.gameObject);
                }
            }
        }

        DontDestroyOnLoad(gameObject);
    }
}
