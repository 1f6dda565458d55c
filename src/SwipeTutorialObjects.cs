/*
 * Moves a trail object back and forth between x -5 and x 5 for the swipe tutorial, at a random y
 * between -4 and -3 on each leg. Each frame it moves toward the target at 33 units per second;
 * within 0.5 units it flips direction and picks a new target.
 */
using UnityEngine;

/// <summary>
/// 스와이프 튜토리얼의 무한 스와이프 통톳통
/// </summary>
public class SwipeTutorialObjects : MonoBehaviour
{
    private Transform myTransform;
    private TrailRenderer myRender;

    bool MoveLeft;
    float LeftMax = -5f, RightMax = 5f, YMax = -3f, YMin = -4f;

    Vector2 TargetPos;

    private void Awake()
    {
        myTransform = transform;
        myRender = GetComponent<TrailRenderer>();
    }

    public void SetEnable()
    {
        MoveLeft = false;
        TargetPos = MoveLeft ? new Vector2(LeftMax, Random.Range(YMin, YMax)) :
            new Vector2(RightMax, Random.Range(YMin, YMax));

        // Clears the old trail so no streak is left from before.
        myRender.Clear();
    }

    private void Update()
    {
        if (Vector2.Distance(myTransform.localPosition, TargetPos) > 0.5f)
        {
            myTransform.localPosition = Vector2.MoveTowards(myTransform.localPosition, TargetPos, Time.deltaTime * 33f);
        }
        else
        {
            OnArrived();
        }
    }

    private void OnArrived()
    {
        MoveLeft = !MoveLeft;
        TargetPos = MoveLeft ? new Vector2(LeftMax, Random.Range(YMin, YMax)) :
            new Vector2(RightMax, Random.Range(YMin, YMax));
    }
}
