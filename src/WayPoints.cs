/*
 * Draws the editor path for this object's descendants. Each gizmo pass rebuilds paht_objs from all
 * child transforms except this one, then joins consecutive entries with lines and marks each entry
 * after the first with a sphere.
 */
using System.Collections.Generic;
using UnityEngine;

public class WayPoints : MonoBehaviour
{
    private Transform[] childTransforms;
    public Color rayColor = Color.red;
    public List<Transform> paht_objs = new List<Transform>();

    void OnDrawGizmos()
    {
        Gizmos.color = rayColor;
        childTransforms = GetComponentsInChildren<Transform>();
        paht_objs.Clear();
        foreach (Transform path_obj in childTransforms)
        {
            if (path_obj != transform)
            {
                paht_objs.Add(path_obj);
            }
        }

        // The list follows the order GetComponentsInChildren returns, so the path follows
        // hierarchy order.
        for (int i = 0; i < paht_objs.Count; i++)
        {
            Vector3 position = paht_objs[i].position;
            if (i > 0)
            {
                Vector3 previous = paht_objs[i - 1].position;
                Gizmos.DrawLine(previous, position);
                Gizmos.DrawWireSphere(position, 0.3f);
            }
        }
    }
}
