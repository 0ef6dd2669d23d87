using UnityEngine;

/// <summary>
/// Starts the intro and records when it is done.
/// </summary>
public class MainControl : MonoBehaviour
{
    public static MainControl ins { get; private set; }
    public bool isIntroDone { get; private set; }

    private void Awake()
    {
        ins = this;
    }

    void Start()
    {
        OptimizedMoviePlayerManager.instance.PlayIntro();
    }

    public void IntroDone()
    {
        isIntroDone = true;
    }
}
