// Stand-in for 2D Toolkit (tk2d): sprites, clipped sprites, text meshes and sprite animators, without drawing.
using System;
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
    public string spriteName;
    public Color color = Color.white;

    public void SetSprite(string name)
    {
        spriteName = name;
    }
}

public class tk2dClippedSprite : tk2dSprite
{
    public Rect ClipRect = new Rect(0f, 0f, 1f, 1f);
}

public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;

    // Nothing is drawn, so the text shows as set.
    public void Commit()
    {
    }
}

public class tk2dSpriteAnimationClip
{
    public string name;
    public float length;
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    public tk2dSpriteAnimationClip DefaultClip;
    public event Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
    float time;
    bool completed;

    void Update()
    {
        if (completed || DefaultClip == null)
        {
            return;
        }
        time += Time.deltaTime;
        if (time >= DefaultClip.length)
        {
            completed = true;
            if (AnimationCompleted != null)
            {
                AnimationCompleted(this, DefaultClip);
            }
        }
    }
}
