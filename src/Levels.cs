/*
 * Builds the level list at start. It creates one panel prefab copy per entry from
 * GameManager.GetLevels, initialises it with that entry and parents it under the container.
 */
using UnityEngine;
using UnityEngine.UI;

public class Levels : MonoBehaviour
{
    [SerializeField] protected Transform container;
    [SerializeField] protected GameObject panel;

    void Start()
    {
        Fill();
    }

    void Fill()
    {
        var datas = GameManager.GetLevels();

        foreach (var data in datas)
        {
            GameObject p = Instantiate(panel);
            p.GetComponent<Panel>().Init(data);

            p.transform.SetParent(container, false);
        }

        // A value of 1 scrolls the list back to its top.
        GetComponentInChildren<ScrollRect>().verticalNormalizedPosition = 1;
    }
}
