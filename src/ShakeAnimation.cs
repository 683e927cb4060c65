/*
 * While playTime is under duration, each frame moves the object to its Awake-time local position
 * plus random x and y offsets. The upper bound of those offsets grows by addRange per elapsed
 * second. Once the time is up, it restores the original position a single time.
 */
using UnityEngine;

public class ShakeAnimation : MonoBehaviour
{
    public float duration;
    public float range;
    public float addRange;
    float playTime;
    Vector3 originPos;
    bool isResetPos = true;

    void Awake()
    {
        originPos = gameObject.transform.localPosition;
        playTime = 0;
    }

    void Update()
    {
        if (playTime < duration)
        {
            isResetPos = false;
            playTime += Time.deltaTime;
            // Offsets run from 0 up to the bound, e.g. range 2 and addRange 1 at 0.5 s give 0 to
            // 2.5.
            float x = UnityEngine.Random.Range(0, range + (addRange * playTime));
            float y = UnityEngine.Random.Range(0, range + (addRange * playTime));
            Vector3 pos = new Vector3(x + originPos.x, y + originPos.y, originPos.z);
            gameObject.transform.localPosition = pos;
        }
        else
        {
            if (isResetPos == false)
            {
                gameObject.transform.localPosition = originPos;
                isResetPos = true;
            }
        }
    }

    public void reset()
    {
        duration = 0;
        playTime = 0;
    }
}
