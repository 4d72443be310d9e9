/*
 * Snaps a ScrollRect's content to one of a set of preset positions and highlights the item at that
 * position. While dragging, MovingTO tracks the page nearest the content and is enlarged live. On
 * release the nearest page becomes CurrentObj, and Update eases the content toward
 * Positions[CurrentObj]. Pages run from 1 to MovingMaxObj, so Positions needs more than
 * MovingMaxObj entries and Objects at least as many as Positions. In vertical mode, once motion
 * settles after a drag, the chosen index is reported once to SelectCustomObj.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SnapVerical : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
{
    [Tooltip("Threshold time for fast swipe in seconds")]
    public float fastSwipeThresholdTime = 0.3f;
    [Tooltip("Threshold time for fast swipe in (unscaled) pixels")]
    public int fastSwipeThresholdDistance = 100;
    [Tooltip("How fast will page lerp to target position")]
    public float decelerationRate = 10f;

    [Tooltip("Button to go to the previous page (optional)")]
    public GameObject prevButton;
    [Tooltip("Button to go to the next page (optional)")]
    public GameObject nextButton;

    // Temporary, used to manipulate ScrollRect
    private ScrollRect _scrollRectComponent;
    private RectTransform _scrollRectRect;
    private RectTransform _container;

    // Drag
    public Vector2 _startPosition;


    public void OnEnable()
    {
        // OnEnable runs before Start on first activation; ResetOnStart only sets fields, so it
        // works before Start has fetched _container.
        ResetOnStart();
    }
    public void ResetOnStart()
    {
        // The highlight starts on page 1 while the content eases toward Positions[0].
        CurrentObj = 1;
        _lerp = true;
        _lerpTo = Positions[0];
        _dragging = false;
    }

    private void Start()
    {
        _scrollRectComponent = GetComponent<ScrollRect>();
        _scrollRectRect = GetComponent<RectTransform>();
        _container = _scrollRectComponent.content;
        TotalObj = _container.childCount;

        // Horizontal or vertical scroll?
        if (_scrollRectComponent.horizontal && !_scrollRectComponent.vertical) 
            _horizontal = true;
        else if (!_scrollRectComponent.horizontal && _scrollRectComponent.vertical) 
            _horizontal = false;
        else
        {
            Debug.LogWarning("Confusing setting of horizontal/vertical direction. Default set to horizontal.");
            _horizontal = true;
        }

        _lerp = true;
        ScaleChngeTime = 2;
        _lerpTo = Positions[0];
        _fastSwipeThresholdMaxLimit = (int)_scrollRectRect.rect.width;
    }

    private void Update()
    {
        if (_lerp && !_dragging)
        {
            // The factor 4 * deltaTime closes a fixed fraction of the remaining gap each frame,
            // about 0.067 at 60 fps, so motion slows near the target and relies on the snap below
            // to finish.
            _container.anchoredPosition = Vector2.Lerp(_container.anchoredPosition, _lerpTo, 4 * Time.deltaTime);
            ChangeScale(CurrentObj);
            // Stop slideshow
            if (Vector2.SqrMagnitude(_container.anchoredPosition - _lerpTo) < 0.25f)
            {
                // A squared distance under 0.25 means within 0.5 units; the content is placed
                // exactly and the ScrollRect's inertia velocity is cleared so it doesn't drift off
                // the page.
                _container.anchoredPosition = _lerpTo;
                _lerp = false;
                _scrollRectComponent.velocity = Vector2.zero;
            }

            //Changin Cars
            if((SelectCustomObj != null) && !_horizontal && !(ChangeScaleOnce))
            {
                // Page 1 is reported as index 0 and every other page as its own number, so pages
                // 1, 2 and 3 are reported as 0, 2 and 3.
                if(CurrentObj==1)
                {
                    SelectCustomObj.SelectObjToChange((CurrentObj-1));
                }
                else
                    SelectCustomObj.SelectObjToChange(CurrentObj);

                // ChangeScaleOnce stays true until the next OnDrag clears it, so each settle after
                // a drag reports once instead of on every frame of the lerp.
                ChangeScaleOnce=true;
            }
        }
        else if (!_lerp && !_dragging)
        {
            // ChangeObjs only moves the scale part way per frame, so it may still be short of
            // MaxScale after the lerp stops; this keeps easing it.
            if (Objects[CurrentObj].transform.localScale.x != MaxScale)
            {
                ChangeScale(CurrentObj);
            }
        }
        //Enable/Disable
        if(_dragging)
        {
            // While dragging, the highlight follows MovingTO, the page nearest the content right
            // now, rather than the committed CurrentObj.
            ChangeScale(MovingTO);
        }
    }
    /// <summary>
    /// Applies the selected and unselected looks in one step: Vector3.Lerp clamps t to 1, so t = 2
    /// sets the scale straight to MaxScale or MinScale. Alpha fades over 4 seconds of unscaled
    /// time, and every object needs a Button component.
    /// </summary>
    public void ResetObjectsScale()
    {
        for (int i = 0; i < Positions.Length; i++)
        {
            if(i == CurrentObj)
            {
                Objects[i].transform.localScale = Vector3.Lerp(Objects[i].transform.localScale, new Vector3(MaxScale, MaxScale, MaxScale), 2f);
                if(Objects[i].GetComponent<Image>())
                    Objects[i].GetComponent<Image>().CrossFadeAlpha(1,4f,true);
                Objects[i].GetComponent<Button>().enabled = true;
            }
            else
            {
                Objects[i].transform.localScale = Vector3.Lerp(Objects[i].transform.localScale, new Vector3(MinScale, MinScale, MinScale), 2f);
                if (Objects[i].GetComponent<Image>())
                    Objects[i].GetComponent<Image>().CrossFadeAlpha(0.5f, 4f, true);
                Objects[i].GetComponent<Button>().enabled = false;
            }

        }
    }
    /// <summary>
    /// The parameter hides the CurrentObj field, so the index passed in (CurrentObj or MovingTO) is
    /// enlarged and every other index below Positions.Length shrinks.
    /// </summary>
    public void ChangeScale(int CurrentObj)
    {
        for (int i = 0; i < Positions.Length; i++)
        {
            if(i == CurrentObj)
            {
                ChangeObjs(CurrentObj, MaxScale, 1f,true);
            }
            else
            {
                ChangeObjs(i, MinScale, 0.5f,false);
            }
        }
    }
    //For Change Scale & UI Changes
    public void ChangeObjs(int Obj, float Scale, float Alpha, bool BtnEnable)
    {
        // Runs every frame for every object, so ScaleChngeTime * deltaTime is the share of the gap
        // closed per frame: 2 after release, 1 during a drag for a slower follow.
        Objects[Obj].transform.localScale = Vector3.Lerp(Objects[Obj].transform.localScale, new Vector3(Scale, Scale, Scale), ScaleChngeTime * Time.deltaTime);
        if (Objects[Obj].GetComponent<Image>())
        {
            // A fade lasting 4 * deltaTime ends almost at once. Objects without an Image must
            // carry a RawImage.
            Objects[Obj].GetComponent<Image>().CrossFadeAlpha(Alpha, 4f * Time.deltaTime, true);
        }
        else
        {
            Objects[Obj].GetComponent<RawImage>().CrossFadeAlpha(Alpha, 4f * Time.deltaTime, true);
        }
        Objects[Obj].GetComponent<Button>().enabled = BtnEnable;

        // Only vertical layouts get the tilt and colour swap: the highlighted item rotates 45
        // degrees about Z and the others return to 0. Child 0 must have an Image when the parent
        // does.
        if (!_horizontal)
        {
            if (Alpha == 1)
            {
                Objects[Obj].transform.eulerAngles = new Vector3(0, 0, 45);
                //Colors
                if (Objects[Obj].GetComponent<Image>())
                {
                    Objects[Obj].GetComponent<Image>().color = Color.white;
                    Objects[Obj].transform.GetChild(0).GetComponent<Image>().color = Color.black;
                }
                // eulerAngles is world rotation, so zeroing child 0 keeps it upright even while
                // its parent is tilted 45 degrees.
                Objects[Obj].transform.GetChild(0).eulerAngles = new Vector3(0, 0, 0); //Circle
            }
            else
            {
                Objects[Obj].transform.eulerAngles = new Vector3(0, 0, 0);
                //Colors
                if (Objects[Obj].GetComponent<Image>())
                {
                    Objects[Obj].GetComponent<Image>().color = FadeColorWhite;
                    Objects[Obj].transform.GetChild(0).GetComponent<Image>().color = FadeColorBlack;
                }
                Objects[Obj].transform.GetChild(0).eulerAngles = new Vector3(0, 0, 0); //Circle
            }
        }
        //Dots Visualizer
        if (DotsVisible.Length != 0)
        {
            for (int i = 0; i < DotsVisible.Length; i++)
            {
                // Dots read the CurrentObj field, not the Obj argument, and are offset by one:
                // page 1 lights dot 0. During a drag they keep showing the committed page rather
                // than MovingTO.
                if (i == CurrentObj - 1)
                {
                    DotsVisible[i].color = Color.white;
                    DotsVisible[i].transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                }
                else
                {
                    DotsVisible[i].color = Color.gray;
                    DotsVisible[i].transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                }
            }
        }
    }


    public void OnBeginDrag(PointerEventData aEventData)
    {
        // Only stops the settle lerp and records where the content began; _dragging becomes true
        // on the first OnDrag.
        _lerp = false;
        _dragging = false;
        _startPosition = _container.anchoredPosition;
    }

    public void OnEndDrag(PointerEventData aEventData)
    {
        float difference;
        if (_horizontal)
            difference = _startPosition.x - _container.anchoredPosition.x;
        else
            difference = -(_startPosition.y - _container.anchoredPosition.y);

        // Release picks whatever page is nearest the content at that moment, so a fast swipe never
        // skips past it; SetPageSelection then restarts the lerp.
        SetPageSelection(GetNearestPage());
        _dragging = false;
        // Back to the faster scale rate that OnDrag lowered to 1.
        ScaleChngeTime = 2;
        // Restores the scroll direction set up at Start, which OnDrag may have turned off at the
        // last item.
        _scrollRectComponent.horizontal = _horizontal;

        if (SoundManager.SharedInstance != null)
        {
            SoundManager.SharedInstance.PlayClip("Scroll_Swipe_Sfx1", 1f);
        }
    }
    public void OnDrag(PointerEventData aEventData)
    {
        float difference;
        difference = _startPosition.x - _container.anchoredPosition.x;
        if (difference > 100)
        {
            //Left
            if (CurrentObj < (MovingMaxObj - 1))
            {
                MovingTO = CurrentObj + 1;
            }
        }
        else if (difference < -100 && CurrentObj > 0)
        {
            //Right    
            MovingTO = CurrentObj - 1;
        }
        // MovingTO ends up as the nearest page, replacing any value chosen from the drag offset
        // above.
        MovingTO = GetNearestPage();
        _dragging = true;
        ScaleChngeTime = 1;

        // At the last page, once the content moves more than one unit left of that page's x,
        // horizontal scrolling is switched off so it can't go further.
        if (MovingTO == MovingMaxObj)
        {
            //If It is the last Object
            if (_container.anchoredPosition.x < Positions[MovingTO].x - 1)
            {
                _scrollRectComponent.horizontal = false;
            }
        }
        // Re-arms the one-time SelectCustomObj report for after the release settles.
        ChangeScaleOnce=false;
        
    }

    /// <summary>
    /// Commits the page and restarts the lerp; aPageIndex must be a valid Positions index.
    /// </summary>
    private void SetPageSelection(int aPageIndex)
    {
        _lerp = true;
        CurrentObj = aPageIndex;
        _lerpTo = Positions[CurrentObj];
    }
    public bool _lerp; // Lerp towards target position
    /// <summary>
    /// Steps forward but stops at MovingMaxObj; the lerp restarts even at the last page and just
    /// re-settles there. ChangeScaleOnce is untouched, so only a drag re-arms the SelectCustomObj
    /// report.
    /// </summary>
    public void ShowNextObject()
    {
        if(CurrentObj < MovingMaxObj)
            CurrentObj++;

        _lerp = true;
        _lerpTo = Positions[CurrentObj];
    }
    /// <summary>
    /// Never goes below page 1, the lowest index GetNearestPage returns.
    /// </summary>
    public void ShowPreviousObject()
    {
        if(CurrentObj > 1)
            CurrentObj--;

        _lerp = true;
        _lerpTo = Positions[CurrentObj];
    }


    /// <summary>
    /// Committed page index, from 1 to MovingMaxObj; Update eases toward Positions at this index.
    /// </summary>
    public int CurrentObj;
    public int TotalObj;
    public int MovingTO;
    /// <summary>
    /// Highest selectable page; it bounds GetNearestPage and the next button.
    /// </summary>
    public int MovingMaxObj;
    [Tooltip("Sprite for unselected page (optional)")]
    public float _timeStamp;
    [Tooltip("Sprite for unselected page (optional)")]
    public float _previousPageSelectionIndex;

    /// <summary>
    /// Despite the tooltip, this is the per-second rate of the scale lerp in ChangeObjs.
    /// </summary>
    [Tooltip("Sprite for unselected page (optional)")]
    public float ScaleChngeTime;

    public bool _showPageSelection;
    public Vector2 _lerpTo;

    /// <summary>
    /// Anchored content position for each page index; index 0 is only the initial target.
    /// </summary>
    public Vector2[] Positions;
    public GameObject[] Objects;

    [Tooltip("Sprite for unselected page (optional)")]
    public float MaxScale, MinScale;

    public Image[] DotsVisible;
    public bool _horizontal;

    public int _fastSwipeThresholdMaxLimit; // Easy way to set different sizes (it will be set to at the width of the scroll rectangle) (For Fast Swipe)

    public bool _dragging; // Touching or dragging scroll rect

    //Scale Change Once
    public bool ChangeScaleOnce;

    //Fade
    public Material FadingMaterial;
    public Color FadeColorWhite, FadeColorBlack;


    public Customisation SelectCustomObj;

    /// <summary>
    /// Scans pages 1 to MovingMaxObj by squared distance; strict &lt; keeps the lower index on a
    /// tie, and if MovingMaxObj is below 1 CurrentObj is returned. Example: content at (-250,0),
    /// Positions[1]=(0,0), Positions[2]=(-300,0) gives 62500 versus 2500, so page 2.
    /// </summary>
    private int GetNearestPage()
    {
        Vector2 currentPosition = _container.anchoredPosition;

        float distance = float.MaxValue;
        int nearestPage = CurrentObj;
        for (int i = 1; i < (MovingMaxObj + 1); i++)
        {
            float testDist = Vector2.SqrMagnitude(currentPosition - Positions[i]);
            if (testDist < distance)
            {
                distance = testDist;
                nearestPage = i;
            }
        }
        return nearestPage;
    }
}
