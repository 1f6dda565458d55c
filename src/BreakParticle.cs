/*
 * Drives a group of break pieces that spawn together. Awake gathers the BreakPiece on each child
 * in order and gives each its index. Initilize colours and launches all of them. Update hands this
 * transform to GameManager.SetDespawn once no piece reports itself alive.
 */
using DG.Tweening;
using UnityEngine;

public class BreakParticle : MonoBehaviour
{
    private Transform myTransform;
    public BreakPiece[] BreakPieces;

    private void Awake()
    {
        myTransform = transform;
        this.BreakPieces = new BreakPiece[myTransform.childCount];
        for (int i = 0; i < myTransform.childCount; i++)
        {
            // Every direct child must carry a BreakPiece, and child order sets the index.
            this.BreakPieces[i] = myTransform.GetChild(i).GetComponent<BreakPiece>();
            this.BreakPieces[i].SetIndex(i);
        }
    }

    private void Update()
    {
        if (CheckAlive() == false)
            GameManager.SetDespawn(myTransform);
    }

    private bool CheckAlive()
    {
        for (int i = 0; i < this.BreakPieces.Length; i++)
        {
            if (this.BreakPieces[i].isAlive)
                return true;
        }
        // An empty array reaches this line, so a particle with no children is handed off on its
        // first frame.
        return false;
    }

    public void Initilize(Color col)
    {
        for (int i = 0; i < this.BreakPieces.Length; i++)
        {
            this.BreakPieces[i].DoSpawned(col);
        }
    }
}
