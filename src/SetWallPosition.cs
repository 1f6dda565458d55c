/*
 * At start, places a wall at viewport x -0.005 or 1.005, just past the left or right screen edge
 * at any aspect ratio; y is kept and z becomes 0.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 비율에 맞게 벽의 X포지션을 조정
/// </summary>
public class SetWallPosition : MonoBehaviour
{
    private Transform myTransform;
    public bool isLeft = false;
    float myX;

    private void Start()
    {
        myTransform = transform;
        if (isLeft)
        {
            myX = GameManager.MainCamera.ViewportToWorldPoint(new Vector3(-0.005f, 0f, 0f)).x;
        }
        else
        {
            myX = GameManager.MainCamera.ViewportToWorldPoint(new Vector3(1.005f, 0f, 0f)).x;
        }
        myTransform.position = new Vector3(myX, myTransform.position.y);
    }
}
