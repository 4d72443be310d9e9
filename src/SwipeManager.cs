using UnityEngine;

/// <summary>
/// The eight directions a swipe can take, named as on the screen.
/// </summary>
public enum Swipe { None, Up, Down, Left, Right, UpLeft, UpRight, DownLeft, DownRight };

/// <summary>
/// Turns a finished touch or mouse drag into the nearest CardinalDirection and raises
/// OnSwipeDetected. A drag shorter than MinSwipeLength pixels is a tap, not a swipe.
/// </summary>
public class SwipeManager : MonoBehaviour
{
    public delegate void SwipeDel(Swipe SwipeDirection);
    public static event SwipeDel OnSwipeDetected;

    public float MinSwipeLength = 50f;

    Vector2 StartPos;
    bool IsPressed;

    static readonly Vector2[] Directions = { CardinalDirection.Up, CardinalDirection.Down, CardinalDirection.Left, CardinalDirection.Right,
        CardinalDirection.UpLeft, CardinalDirection.UpRight, CardinalDirection.DownLeft, CardinalDirection.DownRight };
    static readonly Swipe[] Swipes = { Swipe.Up, Swipe.Down, Swipe.Left, Swipe.Right, Swipe.UpLeft, Swipe.UpRight, Swipe.DownLeft, Swipe.DownRight };

    void Update()
    {
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                Press(touch.position);
            }
            else if (touch.phase == TouchPhase.Ended)
            {
                Release(touch.position);
            }
        }
        else if (Input.GetMouseButtonDown(0))
        {
            Press(Input.mousePosition);
        }
        else if (Input.GetMouseButtonUp(0))
        {
            Release(Input.mousePosition);
        }
    }

    void Press(Vector2 Position)
    {
        StartPos = Position;
        IsPressed = true;
    }

    void Release(Vector2 Position)
    {
        if (!IsPressed)
            return;
        IsPressed = false;
        Vector2 Drag = Position - StartPos;
        if (Drag.magnitude < MinSwipeLength)
            return;
        if (OnSwipeDetected != null)
            OnSwipeDetected(GetSwipe(Drag));
    }

    /// <summary>
    /// The diagonals are not normalized in CardinalDirection, so each direction is compared by
    /// angle: the one with the largest cosine to the drag wins.
    /// </summary>
    public static Swipe GetSwipe(Vector2 Drag)
    {
        Swipe Nearest = Swipe.None;
        float BestCos = float.MinValue;
        for (int i = 0; i < Directions.Length; i++)
        {
            float Cos = (Drag.x * Directions[i].x + Drag.y * Directions[i].y) / (Drag.magnitude * Directions[i].magnitude);
            if (Cos > BestCos)
            {
                BestCos = Cos;
                Nearest = Swipes[i];
            }
        }
        return Nearest;
    }
}
