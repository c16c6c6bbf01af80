/*
 * Follows FollowTransform's position every frame. It destroys itself after one second, or at once
 * when the followed object is gone.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 合成光效: 跟著地面，約 1 秒後移除。
/// </summary>
public class FuseLight : MonoBehaviour
{
    public Transform FollowTransform;

    void Start()
    {
        StartCoroutine(DelayDestroy());
    }

    void Update()
    {
        // 跟隨的地面不見了就馬上移除
        if (FollowTransform == null) Destroy(gameObject);
        else transform.position = FollowTransform.position;
    }

    IEnumerator DelayDestroy()
    {
        yield return new WaitForSeconds(1f);
        Destroy(gameObject);
    }
}
