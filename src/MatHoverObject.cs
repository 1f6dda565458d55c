using DG.Tweening;
using UnityEngine;

public class MatHoverObject : MonoBehaviour
{
    // 더욱 쉽게 나중에 컨트롤 하려고 그냥 핸들인 StoneHoverObject를 만들어줌

    Transform myTransform;

    void Awake()
    {
        myTransform = transform;
    }

    public void DoEnable(Transform parent)
    {
        myTransform.SetParent(parent);
        myTransform.localPosition = Vector2.zero;
    }

    /// <summary>
    /// Reparents to the pool root before despawning so it is not left under a block that gets
    /// disabled.
    /// </summary>
    public void DoDisable()
    {
        myTransform.SetParent(GameManager.PoolingManager);
        GameManager.SetDespawn(myTransform);
        // Disable로 집어넣어버림
    }
    
}
