// Stand-in for the Unity UI parts that the game's scripts use: a slider and an image.
using System;

namespace UnityEngine.UI;

public class Slider : Component
{
    public event Action<float> onValueChanged;

    public float value
    {
        set => onValueChanged?.Invoke(value);
    }
}

public class Image : Component
{
    public float fillAmount;
}
