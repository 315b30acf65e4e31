/*
 * Floats a shop pet around an anchor object using two DOTween loops that Start begins once. The
 * horizontal loop crosses to 1 unit past the anchor on the other side over 3 seconds. The vertical
 * loop moves to a random height 1.1 to 1.8 units above the anchor each second. Each tween's
 * OnComplete calls its own method again, so both loops keep repeating. Each horizontal pass also
 * randomly sets every child's sorting order to 16 or 14, so the pet can switch drawing layer from
 * one pass to the next.
 */
using DG.Tweening;
using UnityEngine;

public class PetShopController : MonoBehaviour
{
    public GameObject point;
    /// <summary>
    /// 0 treats every child as a plain Renderer. Any other value reads the first child through
    /// MeshRenderer and mirrors the facing used in turnRight and turnLeft.
    /// </summary>
    public int type;
    public GameObject[] child;

    private void Start()
    {
        UpDown();
        FlipMove();
    }
    void FlipMove()
    {
        int rand = Random.Range(0, 2);
        if (rand == 0)
        {
            for (int i = 0; i < child.Length; i++)
            {
                if (type == 0)
                {
                    child[i].GetComponent<Renderer>().sortingOrder = 16;
                }
                else 
                {
                    if (i == 0)
                        child[i].GetComponent<MeshRenderer>().sortingOrder = 16;
                    else
                        child[i].GetComponent<Renderer>().sortingOrder = 16;
                }

            }
        }
        else
        {
            for (int i = 0; i < child.Length; i++)
            {
                if (type == 0)
                {
                    child[i].GetComponent<Renderer>().sortingOrder = 14;
                }
                else
                {
                    if (i == 0)
                        child[i].GetComponent<MeshRenderer>().sortingOrder = 14;
                    else
                        child[i].GetComponent<Renderer>().sortingOrder = 14;
                }

            }
        }
        // Direction depends on which side of the anchor the pet is on. For example, with the pet
        // at x 0 and the anchor at 5, it moves to 6 facing right, then from 6 it heads back to 4.
        if (transform.position.x < point.transform.position.x)
        {
            transform.DOMoveX(point.transform.position.x + 1f, 3f).SetEase(Ease.Linear).OnComplete(FlipMove);
            turnRight();
        }
        else
        {
            transform.DOMoveX(point.transform.position.x - 1f, 3f).SetEase(Ease.Linear).OnComplete(FlipMove);
            turnLeft();
        }
    
    }

    void UpDown()
    {
        int rand = Random.Range(0, 2);
        // The two bands put the target 1.5 to 1.8 or 1.1 to 1.4 above the anchor.
        if (rand == 0)
            transform.DOMoveY(point.transform.position.y + Random.Range(1.5f,1.8f), 1f).SetEase(Ease.Linear).OnComplete(UpDown);
        else
            transform.DOMoveY(point.transform.position.y + Random.Range(1.1f, 1.4f), 1f).SetEase(Ease.Linear).OnComplete(UpDown);

    }

    /// <summary>
    /// Type 0 turns right by negating x scale; other types turn right with positive scale.
    /// </summary>
    void turnRight()
    {
        if (type == 0)
        {
            transform.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            transform.localScale = new Vector3(1, 1, 1);
        }

    }
    void turnLeft()
    {
        if (type == 0)
        {
            transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            transform.localScale = new Vector3(-1, 1, 1);
        }

    }
}
