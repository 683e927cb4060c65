/*
 * Keeps the child UIWidgets found at Awake enabled or disabled in step with the special shop's
 * IsEnable, polling every 3 seconds.
 */
using System.Collections;
using UnityEngine;

public class Cell_SpecialShop : MonoBehaviour
{
    private UIWidget[] WidgetArray;

    private void Awake()
    {
        // Collected once, and without inactive children, so widgets added or activated later are
        // not toggled.
        WidgetArray = GetComponentsInChildren<UIWidget>();
    }

    private void OnEnable()
    {
        StartCoroutine(CheckRoutine());
    }

    private IEnumerator CheckRoutine()
    {
        while(true)
        {
            for (int i = 0; i < WidgetArray.Length; i++)
            {
                WidgetArray[i].enabled = MonoSingleInstance<AccountManager>.Instance.SpecialShopData.IsEnable;
            }

            yield return new WaitForSeconds(3f);
        }

    }
}
