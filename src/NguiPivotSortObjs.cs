/*
 * Lays out a parent's child widgets with NGUIManager.WidgetsSort by pivot and gap, in edit mode
 * too. Widgets are gathered once, when the list is empty. While isUpdate is set, it re-sorts every
 * timeToUpdate seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[ExecuteInEditMode]
public class NguiPivotSortObjs : MonoBehaviour
{
    public UIWidget.Pivot SortType = UIWidget.Pivot.Center;
    public GameObject parent;
    public float Gap;
    public bool isUpdate;
    public float timeToUpdate;

    public UIWidget[] widgets;

    void OnEnable()
    {
        if ( parent != null ) StartCoroutine( UpdateSort() );
    }

    IEnumerator UpdateSort()
    {
        if ( widgets == null || widgets.Length == 0 ) widgets = parent.GetComponentsInChildren<UIWidget>( true );
        bool _update = true;
        while ( _update )
        {
            NGUIManager.WidgetsSort( parent, Gap, SortType, widgets );

            _update = isUpdate;
            yield return new WaitForSeconds( timeToUpdate );
        }
    }
}
