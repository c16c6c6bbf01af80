/*
 * Shows one "+amount" label under GameSystem's coin group and destroys it after a one-second
 * coroutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 建築賺錢時的 "+金額" 文字，約 1 秒後移除。
/// </summary>
public class CoinEarn : MonoBehaviour
{
    [SerializeField] Text TextCoin;

    public void SetCoinEarn(Vector2 uiPosition, float earn)
    {
        // The label is moved under the shared coin group first, so the position is set relative to
        // that group.
        transform.SetParent(SingletonMono<GameSystem>.Instance.CoinEarnGroupRectTransform, false);
        ((RectTransform)transform).anchoredPosition = uiPosition;
        TextCoin.text = "+" + GameSystem.ToUnitString(earn);
        StartCoroutine(DelayDestroy());
    }

    IEnumerator DelayDestroy()
    {
        yield return new WaitForSeconds(1f);
        Destroy(gameObject);
    }
}
