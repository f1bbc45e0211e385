/*
 * Drives one card's visuals: face sprite, marks, sort order, transparency and a queue of animation
 * steps. Each Put or Move method stores targets, refills actionList with enumAction steps and
 * calls SetNextAction, which pops the front step and runs it. Tween steps call SetNextAction again
 * from LeanTween's onComplete, so steps run in sequence; handoff steps call the player, the ground
 * or cbSlot and end this card's chain. targetPosition and SCALE_ZOOM hold the first leg,
 * targetPosition2 and SCALE_ZOOM2 the second, and each new sequence overwrites them.
 */
using UnityEngine;
using System.Collections;
using System;

public class Card : MonoBehaviour
{
    delegate void MyDelegate();
    /// <summary>
    /// Used only by DelegateZoomMove, which adds its two handlers and removes them again within one
    /// call.
    /// </summary>
    MyDelegate myDelegate;
    
    /// <summary>
    /// Indexed by the D.CHILD_ constants; ResetOrder treats some indices as single sprites and the
    /// rest as containers of sprites.
    /// </summary>
    public GameObject[] childs;
    /// <summary>
    /// The renderers that SetAlpha and SetAlphaDefault recolour.
    /// </summary>
    public SpriteRenderer[] sprChilds;

    public int indexForDebug;
    
    private bool isBomb = false;
    
    /// <summary>
    /// Face-up rotation, captured in Awake before SetProperties turns the card; Flip and TweenFlip
    /// rotate back to it.
    /// </summary>
    private Vector3 openRotate;
    private Vector3 closeRotate;
    /// <summary>
    /// Scale target rebuilt from SCALE_ZOOM or SCALE_ZOOM2 just before each scale tween, keeping
    /// the current z.
    /// </summary>
    private Vector3 targetScale;
    private Vector3 targetPosition;

    /// <summary>
    /// Second-leg targets used by ZoomMoveSecond and EffectSecond.
    /// </summary>
    private Vector3 targetScale2;
    private Vector3 targetPosition2;

    private GameObject cbTarget;
    private string cbMethod;

    /// <summary>
    /// A 180-degree turn about y shows the card's back.
    /// </summary>
    private float closeAngle = 180f;
    private bool inZoom = false;

    private Vector3 SCALE_ZOOM;
    private Vector3 SCALE_ZOOM2;

    private enumAction actionState;
    /// <summary>
    /// FIFO queue of boxed enumAction values; index 0 is the next step to run.
    /// </summary>
    private System.Collections.ArrayList actionList;

    /// <summary>
    /// Receives SendMessage calls, so it must have the named method or Unity logs an error.
    /// </summary>
    private GameObject cbSlot;
    private int effectCode = 0;
    /// <summary>
    /// Remembers the previous step only to log an error when a step repeats; the repeat still runs.
    /// </summary>
    private enumAction lastAction;

    public int Index { get; set; }
    public int Month { get; set; }
    public int Kind { get; set; }
    public int Score { get; set; }

    /// <summary>
    /// Setting true shows the bomb child; setting false leaves it visible, and only HideAllMarks
    /// hides it.
    /// </summary>
    public bool IsBomb
    {
        get
        {
            return isBomb;
        }

        set
        {
            isBomb = value;

            if (isBomb)
            {
                childs[D.CHILD_BOMB].SetActive(true);
            }
        }
    }

    /// <summary>
    /// While false, CardSelected ignores the touch.
    /// </summary>
    public bool IsTouchable { get; set; }

    int miSortOrder;

    Transform myTrans;

    void Awake()
    {
        myTrans = transform;

        // Must run before SetProperties rotates the card, or the face-up pose would be recorded as
        // face-down.
        openRotate = myTrans.eulerAngles;
        actionList = new System.Collections.ArrayList();
    }

    public void CardSelected()
    {
        if( !IsTouchable )
        {
            return;
        }

        PlayManager.Instance.user.SelectCard(Index);
    }

    /// <summary>
    /// Copies the data, picks the face sprite by Index, then turns the card face-down; Rotate is
    /// relative, so a second call turns it another 180 degrees and shows the front again.
    /// </summary>
    public void SetProperties(S_Card data)
    {
        Index = data.idx;
        Month = data.month;
        Kind = data.kind;
        Score = data.score;

        indexForDebug = data.idx;

        SetSprite();

        myTrans.Rotate(new Vector3(0, closeAngle, 0));
    }

    void SetSprite()
    {
        // The bomb index gets the shared bomb sprite instead of an indexed card sprite.
        if( CardInfo.BOMB_CARD_INDEX == Index )
        {
            childs[D.CHILD_FRONT].GetComponent<SpriteRenderer>().sprite = PlayManager.Instance.GetBombSprite();
        }
        else
        {
            childs[D.CHILD_FRONT].GetComponent<SpriteRenderer>().sprite = PlayManager.Instance.GetCardSprite(Index);
        }
    }
    
    public void SetScale(float _scale)
    {
        myTrans.localScale = new Vector3(_scale, _scale, myTrans.localScale.z);
    }

    public void SetAngle(float _angle)
    {
        // Rotate adds to the current rotation, so this is a relative turn about z.
        myTrans.Rotate(new Vector3(0, 0, _angle));
    }

    public void ResetAngle()
    {
        // Zeros only the z tilt that SetAngle added, keeping x and y.
        myTrans.localEulerAngles = new Vector3(myTrans.localEulerAngles.x, myTrans.localEulerAngles.y, 0);
    }

    public void ResetRotation()
    {
        // Sets an absolute world rotation, face-down with no tilt, dropping any z angle from
        // SetAngle.
        myTrans.rotation = Quaternion.Euler(new Vector3(0, closeAngle, 0));
    }

    public void ResetOrder(int _order)
    {
        // Counts the child index, since foreach gives none, to match it against the D.CHILD_
        // constants.
        int i = 0;

        miSortOrder = _order;

        foreach (GameObject _child in childs)
        {
            // 해당 부분은 Renderer 컴포넌트가 SpriteRenderer 이므로 SpriteRenderer 를 가져옵니다.
            if(i == D.CHILD_SHADOW || i == D.CHILD_STATIC2 || i == D.CHILD_FRONT || i == D.CHILD_BACK)
            {
                // These children carry their own SpriteRenderer and are set directly.
                _child.GetComponent<SpriteRenderer>().sortingOrder = _order;
            }
            else
            {
                // Other children are containers; every grandchild must have a SpriteRenderer or
                // GetComponent returns null and the assignment throws.
                foreach (Transform _grandChild in _child.transform)
                {
                    _grandChild.GetComponent<SpriteRenderer>().sortingOrder = _order;
                }
            }
            i++;
        }
    }

    public int GetSortOrder()
    {
        return miSortOrder;
    }

    /// <summary>
    /// Hides every mark child but leaves the front and back sprites.
    /// </summary>
    public void HideAllMarks()
    {
        childs[D.CHILD_ENABLE].SetActive(false);
        childs[D.CHILD_STATIC1].SetActive(false);
        childs[D.CHILD_STATIC2].SetActive(false);
        childs[D.CHILD_BOMB].SetActive(false);
        childs[D.CHILD_SHADOW].SetActive(false);
        childs[D.CHILD_BELL].SetActive(false);
    }

    /// <summary>
    /// 반투명 설정
    /// </summary>
    public void SetAlpha()
    {
        // Replaces the whole colour with D.colorAlpha, so any tint is lost until SetAlphaDefault
        // writes D.colorDefault.
        foreach( SpriteRenderer _sprite in sprChilds )
        {
            _sprite.color = D.colorAlpha;
        }

    }

    /// <summary>
    /// 반투명 꺼짐
    /// </summary>
    public void SetAlphaDefault()
    {
        foreach (SpriteRenderer _sprite in sprChilds)
        {
            _sprite.color = D.colorDefault;
        }
    }

    public void MarkBell()
    {
        childs[D.CHILD_BELL].SetActive(true);
    }

    /// <summary>
    /// The Mark methods call HideAllMarks first, so only one mark shows; MarkBell and ShowShadow
    /// add theirs without hiding others.
    /// </summary>
    public void MarkStatic()
    {
        HideAllMarks();
        childs[D.CHILD_STATIC1].SetActive(true);
    }

    public void MarkDoubleStatic()
    {
        HideAllMarks();
        childs[D.CHILD_STATIC2].SetActive(true);
    }

    public void MarkEnable()
    {
        HideAllMarks();
        childs[D.CHILD_ENABLE].SetActive(true);
    }

    public void MarkBombs()
    {
        HideAllMarks();
        childs[D.CHILD_BOMB].SetActive(true);
    }

    public void ShowShadow()
    {
        childs[D.CHILD_SHADOW].SetActive(true);
    }

    public void HideShadow()
    {
        childs[D.CHILD_SHADOW].SetActive(false);
    }

    /// <summary>
    /// Queues zoom-move then flip face-up; the queue then ends in Idle with no callback.
    /// </summary>
    public void PutBombCardUpByEnemy(Vector3 _target, float _scale)
    {
        SCALE_ZOOM = new Vector3(_scale, _scale, myTrans.localScale.z);
        targetPosition = _target;

        actionList.Clear();
        actionList.Add(enumAction.ZoomMove);
        actionList.Add(enumAction.Flip);

        SetNextAction();
    }

    /// <summary>
    /// Same zoom-move as the enemy version, but with no flip.
    /// </summary>
    public void PutBombCardUpByUser(Vector3 _target, float _scale)
    {
        targetPosition = _target;
        SCALE_ZOOM = new Vector3(_scale, _scale, myTrans.localScale.z);

        actionList.Clear();
        actionList.Add(enumAction.ZoomMove);

        SetNextAction();
    }

    /// <summary>
    /// Zoom-moves, spawns effectCode at targetPosition, then sends SetNextAction to cbSlot so the
    /// slot resumes its own sequence.
    /// </summary>
    public void PutToGroundEffectCallback(Vector3 _target, float _scale, GameObject _objSlot, int _effect)
    {
        cbSlot = _objSlot;
        effectCode = _effect;

        targetPosition = _target;
        SCALE_ZOOM = new Vector3(_scale, _scale, myTrans.localScale.z);

        actionList.Clear();
        actionList.Add(enumAction.ZoomMove);
        actionList.Add(enumAction.Effect);
        actionList.Add(enumAction.CallBackToSlot);

        SetNextAction();
    }

    /// <summary>
    /// Two legs: zoom-move to the first target, then the second, where the effect spawns before
    /// cbSlot is called back.
    /// </summary>
    public void PutToGroundEffectCallbackUser(Vector3 _target1, float _scale1, Vector3 _target2, float _scale2, GameObject _objSlot, int _effect)
    {
        cbSlot = _objSlot;
        effectCode = _effect;

        targetPosition = _target1;
        SCALE_ZOOM = new Vector3(_scale1, _scale1, myTrans.localScale.z);

        targetPosition2 = _target2;
        SCALE_ZOOM2 = new Vector3(_scale2, _scale2, myTrans.localScale.z);

        actionList.Clear();
        actionList.Add(enumAction.ZoomMove);
        actionList.Add(enumAction.ZoomMoveSecond);
        actionList.Add(enumAction.EffectSecond);
        actionList.Add(enumAction.CallBackToSlot);

        SetNextAction();
    }

    /// <summary>
    /// Like the user version but flips face-up after the first leg.
    /// </summary>
    public void PutToGroundEffectCallbackEnemy(Vector3 _target1, float _scale1, Vector3 _target2, float _scale2, GameObject _objSlot, int _effect)
    {
        cbSlot = _objSlot;
        effectCode = _effect;

        targetPosition = _target1;
        SCALE_ZOOM = new Vector3(_scale1, _scale1, myTrans.localScale.z);

        targetPosition2 = _target2;
        SCALE_ZOOM2 = new Vector3(_scale2, _scale2, myTrans.localScale.z);

        actionList.Clear();
        actionList.Add(enumAction.ZoomMove);
        actionList.Add(enumAction.Flip);
        actionList.Add(enumAction.ZoomMoveSecond);
        actionList.Add(enumAction.EffectSecond);
        actionList.Add(enumAction.CallBackToSlot);

        SetNextAction();
    }

    /// <summary>
    /// After the zoom-move, cbSlot receives ArrangeCardsNoNext.
    /// </summary>
    public void PutToGroundByPlayer(Vector3 _target, float _scale, GameObject _objSlot)
    {
        cbSlot = _objSlot;

        targetPosition = _target;
        SCALE_ZOOM = new Vector3(_scale, _scale, myTrans.localScale.z);

        actionList.Clear();
        actionList.Add(enumAction.ZoomMove);
        actionList.Add(enumAction.ArrangeSlot);

        SetNextAction();
    }

    /// <summary>
    /// Keeps the card's current z, so only x and y change.
    /// </summary>
    public void PutCardByEnemy(float posX, float posY, float _scale)
    {
        targetPosition = new Vector3(posX, posY, myTrans.position.z);
        SCALE_ZOOM = new Vector3(_scale, _scale, myTrans.localScale.z);

        actionList.Clear();
        actionList.Add(enumAction.ZoomMove);
        actionList.Add(enumAction.Flip);
        actionList.Add(enumAction.CallCheckFirst);

        SetNextAction();
    }

    public void PutCardByUser(Vector3 _target, float _scale)
    {
        targetPosition = _target;
        SCALE_ZOOM = new Vector3(_scale, _scale, myTrans.localScale.z);

        actionList.Clear();
        actionList.Add(enumAction.ZoomMove);
        actionList.Add(enumAction.CallCheckFirst);

        SetNextAction();
    }

    public void PutCardByCenter(float _scale)
    {
        // The target is 1.2 units above where the card sits; after the flip the ground's
        // MoveToGroundAfterFlip takes over.
        targetPosition = new Vector3(myTrans.position.x, myTrans.position.y + 1.2f, myTrans.position.z);

        SCALE_ZOOM = new Vector3(_scale, _scale, myTrans.localScale.z);

        actionList.Clear();
        actionList.Add(enumAction.ZoomMove);
        actionList.Add(enumAction.Flip);
        actionList.Add(enumAction.CallMoveToGroundAfterFlip);

        SetNextAction();
    }

    /// <summary>
    /// Moves without scaling, then has cbSlot run ArrangeCardsNoNext; MoveAndArrangeNoSort sends
    /// ArrangeCardsNoSort instead.
    /// </summary>
    public void MoveAndArrange(Vector3 _target, GameObject _objSlot)
    {
        targetPosition = _target;
        cbSlot = _objSlot;

        actionList.Clear();
        actionList.Add(enumAction.Move);
        actionList.Add(enumAction.ArrangeSlot);

        SetNextAction();
    }

    public void MoveAndArrangeNoSort(Vector3 _target, GameObject _objSlot)
    {
        targetPosition = _target;
        cbSlot = _objSlot;

        actionList.Clear();
        actionList.Add(enumAction.Move);
        actionList.Add(enumAction.ArrangeSlotNoSort);

        SetNextAction();
    }

    /// <summary>
    /// A standalone tween with no onComplete, so it doesn't advance actionList.
    /// </summary>
    public void Move(Vector3 _target)
    {
        targetPosition = _target;
        LeanTween.move(gameObject, targetPosition, DataManager.mfTime).setSpeed(DataManager.mfSpeed).setEase(LeanTweenType.easeOutQuint);
    }

    /// <summary>
    /// Like TweenFlip but with no callback, so no queued step follows.
    /// </summary>
    public void Flip()
    {
        LeanTween.rotate(gameObject, openRotate, DataManager.mfTime);
    }

    /// <summary>
    /// Pops the next step, or becomes Idle when the list is empty. Example: PutCardByUser queues
    /// [ZoomMove, CallCheckFirst]; the first call starts the zoom-move, its move onComplete calls
    /// back here and pops CallCheckFirst, and CheckFirst runs with nothing calling back, so
    /// actionState stays CallCheckFirst until a new sequence starts.
    /// </summary>
    void SetNextAction()
    {
        if(actionList.Count > 0)
        {
            actionState = (enumAction)actionList[0];
            actionList.RemoveAt(0);
        }
        else
        {
            actionState = enumAction.Idle;
        }

        // Also fires when Idle follows Idle or when a new sequence starts with the step the last
        // one ended on.
        if(actionState.Equals(lastAction))
        {
            Debug.LogError("Same Action Occurred !!(" + actionState + ")");
        }
        lastAction = actionState;

        switch (actionState)
        {
            // Both delay steps wait 0.002 s through Invoke by name before popping the next step.
            case enumAction.DelayShort:
                Invoke("SetNextAction", 0.002f);
                break;
            case enumAction.Delay:
                Invoke("SetNextAction", 0.002f);
                break;
            // Ends the chain; nothing runs until a public method queues a new sequence.
            case enumAction.Idle:
                break;
            case enumAction.Zoom:
                Zoom();
                break;
            case enumAction.Move:
                OnlyMove();
                break;
            case enumAction.Flip:
                TweenFlip();
                break;
            case enumAction.ZoomMove:
                TweenZoomMove();
                break;
            case enumAction.ZoomMoveBack:
                TweenZoomMoveBack();
                break;
            case enumAction.ZoomMoveSecond:
                TweenZoomMoveSecond();
                break;
            // These steps hand control to another object and don't call SetNextAction themselves.
            case enumAction.CallCheckFirst:
                CallCheckFirst();
                break;
            case enumAction.CallMoveToGroundAfterFlip:
                CallMoveToGroundAfterFlip();
                break;
            case enumAction.ArrangeSlot:
                CallArrangeSlot();
                break;
            case enumAction.ArrangeSlotNoSort:
                CallArrangeSlotNoSort();
                break;
            case enumAction.CallBackToSlot:
                CallBackToSlot();
                break;
            // Effect steps advance right away, without waiting for the effect to finish.
            case enumAction.Effect:
                StartEffect();
                break;
            case enumAction.EffectSecond:
                StartEffectSecond();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Sets the same absolute rotation as ResetRotation, 180 degrees about y.
    /// </summary>
    void RotateOpen()
    {
        myTrans.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
    }

    void CallMoveToGroundAfterFlip()
    {
        PlayManager.Instance.ground.MoveToGroundAfterFlip();
    }

    void CallCheckFirst()
    {
        PlayManager.Instance.GetPlayer().CheckFirst();
    }

    void CallArrangeSlot()
    {
        cbSlot.SendMessage("ArrangeCardsNoNext");
    }

    void CallArrangeSlotNoSort()
    {
        cbSlot.SendMessage("ArrangeCardsNoSort");
    }

    /// <summary>
    /// Passes control back to the slot's own SetNextAction; this card's chain ends here.
    /// </summary>
    void CallBackToSlot()
    {
        cbSlot.SendMessage("SetNextAction");
    }

    void StartEffect()
    {
        EffectManager.Instance.SpawnEffect(effectCode, targetPosition);

        SetNextAction();
    }

    void StartEffectSecond()
    {
        EffectManager.Instance.SpawnEffect(effectCode, targetPosition2);

        SetNextAction();
    }

    /// <summary>
    /// Unlike Move(Vector3), this chains into SetNextAction when done and leaves targetPosition
    /// unchanged.
    /// </summary>
    public void Move(Vector3 target, float speed)
    {
        // speed is ignored; the tween takes its duration and speed from DataManager.
        LeanTween.move(gameObject, target, DataManager.mfTime).setSpeed(DataManager.mfSpeed).setEase(LeanTweenType.easeOutQuint).setOnComplete(SetNextAction);
    }

    void OnlyMove()
    {
        LeanTween.move(gameObject, targetPosition, DataManager.mfTime).setSpeed(DataManager.mfSpeed).setEase(LeanTweenType.easeOutQuint).setOnComplete(SetNextAction);
    }

    /// <summary>
    /// No onComplete; when paired with OnlyMove, the move alone advances the queue.
    /// </summary>
    void OnlyZoom()
    {
        LeanTween.scale(gameObject, targetScale, DataManager.mfTime).setEase(LeanTweenType.easeOutQuint);
    }

    /// <summary>
    /// Logs the time, then runs OnlyZoom and OnlyMove in that order through the delegate.
    /// </summary>
    void DelegateZoomMove()
    {
        targetScale = new Vector3(SCALE_ZOOM.x, SCALE_ZOOM.y, myTrans.localScale.z);
        Debug.Log("DelegateZoomMove : " + Time.time);

        myDelegate += OnlyZoom;
        myDelegate += OnlyMove;

        myDelegate();

        // Removing both handlers after the call keeps repeated calls from stacking extra handlers
        // and starting duplicate tweens.
        myDelegate -= OnlyZoom;
        myDelegate -= OnlyMove;
    }

    /// <summary>
    /// Scale and move start together with the same timing; only the move's completion advances the
    /// queue.
    /// </summary>
    void TweenZoomMove()
    {
        targetScale = new Vector3(SCALE_ZOOM.x, SCALE_ZOOM.y, myTrans.localScale.z);

        LeanTween.scale(gameObject, targetScale, DataManager.mfTime).setSpeed(DataManager.mfSpeed).setEase(LeanTweenType.easeOutQuint);
        LeanTween.move(gameObject, targetPosition, DataManager.mfTime).setSpeed(DataManager.mfSpeed).setEase(LeanTweenType.easeOutQuint).setOnComplete(SetNextAction);
    }

    /// <summary>
    /// Same as TweenZoomMove, using the first-leg targets.
    /// </summary>
    void TweenZoomMoveBack()
    {
        targetScale = new Vector3(SCALE_ZOOM.x, SCALE_ZOOM.y, myTrans.localScale.z);

        LeanTween.scale(gameObject, targetScale, DataManager.mfTime).setSpeed(DataManager.mfSpeed).setEase(LeanTweenType.easeOutQuint);
        LeanTween.move(gameObject, targetPosition, DataManager.mfTime).setSpeed(DataManager.mfSpeed).setEase(LeanTweenType.easeOutQuint).setOnComplete(SetNextAction);
    }

    /// <summary>
    /// Second leg: uses SCALE_ZOOM2 and targetPosition2.
    /// </summary>
    void TweenZoomMoveSecond()
    {
        targetScale = new Vector3(SCALE_ZOOM2.x, SCALE_ZOOM2.y, myTrans.localScale.z);

        LeanTween.scale(gameObject, targetScale, DataManager.mfTime).setSpeed(DataManager.mfSpeed).setEase(LeanTweenType.easeOutQuint);
        LeanTween.move(gameObject, targetPosition2, DataManager.mfTime).setSpeed(DataManager.mfSpeed).setEase(LeanTweenType.easeOutQuint).setOnComplete(SetNextAction);
    }

    /// <summary>
    /// Rotates back to the face-up pose recorded in Awake, then advances.
    /// </summary>
    void TweenFlip()
    {
        LeanTween.rotate(gameObject, openRotate, DataManager.mfTime).setOnComplete(SetNextAction);
    }

    /// <summary>
    /// Scales to the SCALE_ZOOM stored by the last sequence and then advances, so it also pops
    /// whatever step is queued.
    /// </summary>
    public void Zoom()
    {
        targetScale = new Vector3(SCALE_ZOOM.x, SCALE_ZOOM.y, myTrans.localScale.z);
        LeanTween.scale(gameObject, targetScale, DataManager.mfTime).setOnComplete(SetNextAction);
    }
}
