/*
 * Controls one torch's particle effects and reward feedback. Init passes its flag to SetEmissions.
 * DoReward shakes the torch, asks TorchManager to spawn reward text one unit above it and plays a
 * sound.
 */
using DG.Tweening;
using UnityEngine;

public class Torch : MonoBehaviour
{
    public TorchType myType;
    public ParticleSystem[] myParticleSys;

    private Transform myTransform;
    private int myIndex;
    private bool isEnable;

    private Vector3 PunchRot = new Vector3(0,0,10.0f);
    private void Awake()
    {
        myTransform = transform;
        // The enum value indexes DataManager.TORCH_LEVELS in GetLevel.
        myIndex = (int)myType;
        isEnable = false;
    }
    public void Init(bool tru)
    {
        SetEmissions(tru);
    }
    public void DoReward(int RewardCost)
    {
        myTransform.DOPunchRotation(PunchRot, 1.0f, 5, 1);
        TorchManager.Inst.SpawnTorchMatText(GetMyPosition()+Vector3.up, myType, RewardCost);
        SoundManager.Inst.OnTorchReward();
    }
    private void SetEmissions(bool tru)
    {
        // Once a call has turned the torch on, later calls return here, so Init(false) leaves the
        // emission running.
        if (isEnable)
            return;
        if (tru)
            isEnable = true;
        for (int i = 0; i < myParticleSys.Length; i++)
        {
            var em = myParticleSys[i].emission;
            em.enabled = tru;
        }
    }

    private Vector3 GetMyPosition() => myTransform.position;
    private int GetLevel() => DataManager.TORCH_LEVELS[myIndex];
}
