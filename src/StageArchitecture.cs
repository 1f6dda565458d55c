/*
 * Drives one stage's scenery. Awake caches the background, the ground collider and each renderer's
 * default sorting order. DoSpawn lights torches from saved levels, restores orders, enables the
 * collider, slides the background down to rest and shows the floor number. DoDespawn pushes orders
 * 1000 lower, disables the collider and slides the background out below. CheckTutorial keeps the
 * swipe tutorial object visible until TutorialManager marks it cleared.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class StageArchitecture : MonoBehaviour
{
    public Transform myTransform;
    private Transform MyBackGroundImage;
    private string BackGroundImageName = "BackGroundImage";
    public Torch[] myTorches;
    public Torch[] CoinTorches;
    public Torch[] EXPTorches;
    public TextMeshPro FloorText;
    private BoxCollider2D myCollider;

    public SpriteRenderer[] Renders;
    private int[] RendersDefaultOrders;

    public SwipeTutorialObjects TutorialObject;

    private void Awake()
    {
        myTransform = transform;
        MyBackGroundImage = myTransform.Find(BackGroundImageName).transform;
        myCollider = myTransform.Find("GroundCollider").GetComponent<BoxCollider2D>();
        // Defaults are stored once so SetRendersOrders can restore them any number of times
        // without drift.
        RendersDefaultOrders = new int[Renders.Length];
        for (int i=0;i< RendersDefaultOrders.Length; i++)
        {
            RendersDefaultOrders[i] = Renders[i].sortingOrder;
        }
    }
    public void SetTorches()
    {
        // Every TorchType is visited. COIN and EXP light as many torches in their arrays as the
        // level. Other types map to myTorches[i - 2], so they are expected to follow those two in
        // the enum.
        for (int i = 0; i < System.Enum.GetValues(typeof(TorchType)).Length; i++)
        {
            int level = DataManager.TORCH_LEVELS[i];
            if (i.Equals((int)TorchType.COIN))
            {
                for (int c = 0; c < CoinTorches.Length; c++)
                {
                    // Example: a COIN level of 2 with five coin torches lights the first two.
                    CoinTorches[c].Init((c < level)? true : false);
                }
            }
            else if (i.Equals((int)TorchType.EXP))
            {
                for (int c = 0; c < EXPTorches.Length; c++)
                {
                    EXPTorches[c].Init((c < level) ? true : false);
                }
            }
            else
            {
                myTorches[i-2].Init((level>0)?true:false);
            }
        }
    }
    private void SetRendersOrders(bool tru)
    {
        if(tru)
        {
            for (int i = 0; i < Renders.Length; i++)
            {
                Renders[i].sortingOrder = RendersDefaultOrders[i];
            }
        }
        else
        {
            for (int i = 0; i < Renders.Length; i++)
            {
                // The outgoing stage draws 1000 orders below its defaults.
                Renders[i].sortingOrder = RendersDefaultOrders[i] - 1000;
            }
        }
    }

    public void DoSpawn(float t)
    {            
        SetTorches();
        SetRendersOrders(true);
        myCollider.enabled = true;
        // Killing the running tween first keeps an unfinished slide from fighting the new one.
        MyBackGroundImage.DOKill();
        MyBackGroundImage.localPosition = new Vector2(0, 10);
        MyBackGroundImage.DOLocalMoveY(0, t);
        CheckTutorial();
        if (FloorText != null)
            FloorText.text = $"{StageManager.Inst.CurrentStage + 1}";


    }  
    
    public void DoStop()
    {
        MyBackGroundImage.DOKill();
    }

    public void DoDespawn(float t)
    {
        SetRendersOrders(false);
        myCollider.enabled = false;
        MyBackGroundImage.DOKill();
        MyBackGroundImage.DOLocalMoveY(-10, t);
    }

    public void CheckTutorial()
    {
        if(TutorialManager.Inst.Clear_MainSwipe)
        {
            if (TutorialObject.gameObject.activeInHierarchy)
                TutorialObject.gameObject.SetActive(false);
        }
        else
        {
            if (!TutorialObject.gameObject.activeInHierarchy)
                TutorialObject.gameObject.SetActive(true);
            TutorialObject.SetEnable();
        }
    }
    public void SetOffTutorial()
    {
        TutorialObject.gameObject.SetActive(false);
        TutorialManager.Inst.ClearSwipeTutorial();
    }
}
