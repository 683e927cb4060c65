using UnityEngine;

/// <summary>
/// UnityEngine.GameObject를 통해 선언되던 오브젝트들.. 내부에 클래스화되어있는 구조체를 뺌..
/// 일단 필요 없어보이기에 준비해뒀다가 필요하면 단순화해서 쓰던지
/// 클래스화된 애들은 객체마다 선언되는 횟수를 줄이고 나머지는 층에서 처리하는 방식으로 최적화하자
/// </summary>
public class Common_Cached : MonoBehaviour {

    //캐싱할 오브젝트들
    protected GameObject mGo;
    protected Transform mTrans;
    protected Renderer mRender;

    /// <summary>
    /// The GameObject and Transform lookups are cached on first use; Unity's overloaded null check
    /// also refetches after destruction.
    /// </summary>
    public GameObject cachedGameObject
    {
        get
        {
            if(mGo == null)
                mGo = this.gameObject;
            
            return mGo;
        }
    }

    public Transform cachedTransform
    {
        get
        {
            if (mTrans == null)
                mTrans = this.transform;

            return mTrans;
        }
    }

    public Renderer cachedRenderer
    {
        get
        {
            // The result is null when there is no Renderer, and in that case the lookup runs again
            // on every access.
            if (mRender == null)
                mRender = this.GetComponent<Renderer>();

            return mRender;
        }
    }

    public void MoveLocalPos(float x, float y, float z)
    {
        cachedTransform.localPosition += new Vector3(x, y, z);
    }

    public void SetLocalPos(float x, float y, float z)
    {
        cachedTransform.localPosition = new Vector3(x, y, z);
    }

    public void SetLocalScale(float x, float y, float z)
    {
        cachedTransform.localScale = new Vector3(x, y, z);
    }
}
