using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Grid of cells cloned from Template under this transform. New cells are named "0" and the grid never
/// renames them (the pages rename them to ids). SetGroupInfo may come before addCallback, so the cells
/// are bound whenever both are known.
/// </summary>
public class InfinityGridLayoutGroup : MonoBehaviour
{
    public GameObject Template;

    private List<Transform> m_cells = new List<Transform>();
    private int m_amount = -1;
    private Action<GameObject, int, Transform> m_callback;

    public void addCallback(Action<GameObject, int, Transform> callback)
    {
        m_callback = callback;
        Bind();
    }

    // The column count, pool size, scroll rect and content transforms only matter for layout and
    // recycling, which this grid does without: every cell exists.
    public void SetGroupInfo(int amount, int columns, int poolSize, ScrollRect scroll, Transform content, Transform viewport)
    {
        m_amount = amount;
        for (int i = m_cells.Count; i < amount; i++)
        {
            GameObject cell = Instantiate(Template);
            cell.name = "0";
            cell.transform.SetParent(transform);
            cell.transform.localScale = Vector3.one;
            m_cells.Add(cell.transform);
        }
        for (int i = 0; i < m_cells.Count; i++)
            m_cells[i].gameObject.SetActive(i < amount);
        Bind();
    }

    void Bind()
    {
        if (m_callback == null || m_amount < 0)
            return;
        for (int i = 0; i < m_amount; i++)
            m_callback(m_cells[i].gameObject, i, m_cells[i]);
    }
}
