//The same pulse, faster, for the chosen level's button
public class BubbleFast : bubbleEffect
{
    void Awake()
    {
        speed = 2f;
    }
}
