/*
 * When enabled, waits one frame and then checks the base Animator layer every frame. Once the
 * current state's normalized time reaches 1 (one full play of the clip), it destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AutoSyncDestroy : MonoBehaviour
{
    Animator anim;
    void Awake()
    {
        anim = GetComponent<Animator>();
    }

    void OnEnable()
    {
        StartCoroutine(AutoCorou());
    }

    IEnumerator AutoCorou()
    {
        yield return null; //한프레임 세팅시간이 있으니 기다림

        while (true)
        {
            AnimatorStateInfo info = anim.GetCurrentAnimatorStateInfo(0);
            //애니메이터가 몇프로 애니메이션 되었는지 get(가져오기)
            if (info.normalizedTime >= 1)
            {
                break;
            }
            yield return null;
        }

        Destroy(gameObject);
    }

}
