/*
 * Drives one UI coin image through one of three flows. SetEnable converts a world position to
 * screen space, then flies the coin to the gold counter and credits gold. EXPCoinEnable pops the
 * coin in at a random screen point, then flies it to the EXP target and adds experience.
 * RewardCoinEnable, for REWARD coins, drops the coin from above the screen under 2D physics and
 * fades it after it touches the reward wall. Each flow ends in SetDisable, which hides the image
 * but leaves the GameObject active.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using CodeStage.AntiCheat.Storage;
using CodeStage.AntiCheat.ObscuredTypes;
public class Coin : MonoBehaviour
{
    public CoinType myType;


    Transform myTransform;
    RectTransform myRect;
    Image myImage;
    Vector2 myEndPos;

    int myCost;

    /* 보상기능 관련*/
    bool isDespawning;
    Rigidbody2D myRig;
    CircleCollider2D myCollider;



    void Awake()
    {
        myRect = GetComponent<RectTransform>();
        myImage = GetComponent<Image>();
        myTransform = transform;
        // Only REWARD coins cache a Rigidbody2D and collider. Other types leave them null, so
        // RewardCoinEnable and the collision flow need a REWARD coin.
        if (myType.Equals(CoinType.REWARD))
        {
            myRig = GetComponent<Rigidbody2D>();
            myCollider = GetComponent<CircleCollider2D>();
            myRig.bodyType = RigidbodyType2D.Static;
        }
    }

    public void SetEnable(int Cost, Vector3 worldPos)
    {
        myCost = Cost;
        // Stops a flight still running from an earlier use, so a reused coin cannot complete two
        // tweens and credit gold twice.
        myRect.DOKill();
        myImage.enabled = true;
        myImage.color = Color.white;
        // Viewport coordinates run from 0 to 1 and are scaled by the screen size. For example,
        // (0.5, 0.25) on a 1080×1920 screen becomes (540, 480).
        var ViewPortPoint = GameManager.MainCamera.WorldToViewportPoint(worldPos);
        var modifiedPosition = (Vector2)ViewPortPoint;
        modifiedPosition.x *= GameManager.ScreenX;
        modifiedPosition.y *= GameManager.ScreenY;
        myRect.anchoredPosition = modifiedPosition;

        myEndPos = CoinManager.Inst.CoinEndPosition;
        float AnimationTime = 0.675f;
        // InBack makes the coin dip backwards before it accelerates into the counter, and Get runs
        // only when the tween completes.
        myRect.DOAnchorPos(myEndPos, AnimationTime).SetEase(Ease.InBack)
            .OnComplete(() =>
            {
                this.Get();
            });


    }

    public void RewardCoinEnable(int index, Vector2 sizedelta, Sprite coinSprite, float Percentage)
    {
        //1개 다르니 시작은 다르게 ... 나오게 만들자
        gameObject.SetActive(true);
        myImage.DOKill();
        isDespawning = false;
        myImage.color = Color.white;
        myImage.sprite = coinSprite;
        myCollider.enabled = true;
        myRect.sizeDelta = sizedelta;
        var randX = Random.Range(GameManager.ScreenX * 0.1f, GameManager.ScreenX * 0.9f);
        // Starts above the top edge: Percentage 0 gives 1.1×ScreenY, and Percentage 1 gives
        // 1.6×ScreenY.
        var startPos = new Vector2(randX, GameManager.ScreenY * (1.1f + 0.5f * Percentage));
        myRect.anchoredPosition = startPos;
        myRig.bodyType = RigidbodyType2D.Static;
        // Staggers the release, so index 0 falls after 0.025 s and index 3 after 0.1 s.
        float startTime = 0.025f + index * 0.025f;
        DOVirtual.DelayedCall(startTime, () =>
        {
            gameObject.SetActive(true);
            myImage.enabled = true;
            // The body stays Static until this delayed call, so the coin hangs above the screen
            // until its turn.
            myRig.bodyType = RigidbodyType2D.Dynamic;
        },false);

    }

    //경험치용
    public void EXPCoinEnable(int Cost, float DelayTime)
    {
        myCost = Cost;
        myRect.DOKill();
        myTransform.DOKill();
        // The coin grows from zero to half scale after DelayTime, and only then starts the flight
        // to the EXP target.
        myTransform.localScale = Vector3.zero;
        myImage.enabled = true;
        myImage.color = Color.white;
        myImage.SetNativeSize();
        var randX = Random.Range(GameManager.ScreenX * 0.1f, GameManager.ScreenX * 0.9f);
        var randY = Random.Range(GameManager.ScreenY * 0.3f, GameManager.ScreenY * 0.9f);
        var startPos = new Vector2(randX, randY);
        myRect.anchoredPosition = startPos;

        myEndPos = CoinManager.Inst.EXPEndPosition;
        float AnimationTime = 0.675f;

        myTransform.DOScale(Vector3.one * 0.5f, 0.5f).SetEase(Ease.OutQuad).SetDelay(DelayTime)
            .OnComplete(() =>
            {
                myRect.DOAnchorPos(myEndPos, AnimationTime).SetEase(Ease.InBack)
                    .OnComplete(() =>
                    {
                        this.EXPGet();
                    });
            });



    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (!myType.Equals(CoinType.REWARD))
            return;

        // Once a fade has started, later bounces must not schedule another one.
        if (isDespawning)
            return;

        // The reward wall's layer is the layer that starts the fade-out.
        if (coll.gameObject.layer.Equals(Enums.LAYER_REWARDWALL))
        {
            DelayDespawn();
        }
    }

    void DelayDespawn()
    {
        isDespawning = true;
        // The random delay keeps coins that land together from vanishing together.
        float delayTime = Random.Range(1.25f, 1.75f);
        myImage.DOFade(0f, 0.3f).SetDelay(delayTime)
            .OnComplete(() =>
            {
                myCollider.enabled = false;
                myRig.bodyType = RigidbodyType2D.Static;
                // Clears the spin the physics gave the coin, so it starts upright on its next
                // drop.
                myTransform.rotation = Quaternion.Euler(0f, 0f, 0f);
                this.SetDisable();
            });
    }



    public void SetDisable()
    {
        // Fetches the Image if Awake has not cached it yet.
        if (myImage == null)
        {
            myImage = GetComponent<Image>();
        }
        myImage.enabled = false;
    }

    void EXPGet()
    {
        LevelManager.Inst.AddEXP(myCost);
        SetDisable();
    }


    void Get()
    {
        DataManager.SetGold(true, myCost);
        // Shows the coin's gold as "+N" beside the gold counter.
        UIManager.Inst.SpawnPooledText(myCost);
        SetDisable();

    }
}
