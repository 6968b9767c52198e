using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scroll list of cells cloned from Template under Content. TabShow keeps exactly count cells active,
/// reusing the ones made before, and calls the callback for each with its 0-based index.
/// </summary>
public class UIScrollGrid : MonoBehaviour
{
    public GameObject Template;
    public Transform Content;

    private List<GameObject> m_cells = new List<GameObject>();

    public void TabShow(bool reset, int count, Action<GameObject, int> callback)
    {
        Transform parent = Content != null ? Content : transform;
        for (int i = 0; i < count; i++)
        {
            if (i >= m_cells.Count)
            {
                GameObject cell = Instantiate(Template);
                cell.name = i.ToString();
                cell.transform.SetParent(parent);
                cell.transform.localScale = Vector3.one;
                m_cells.Add(cell);
            }
            m_cells[i].SetActive(true);
            if (callback != null)
                callback(m_cells[i], i);
        }
        for (int i = count; i < m_cells.Count; i++)
            m_cells[i].SetActive(false);
    }
}
