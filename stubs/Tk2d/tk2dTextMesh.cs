// Stand-in of 2D Toolkit's text mesh for running the game's scripts here: the text and what was last committed.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
    public string text { get; set; }
    public string CommittedText { get; private set; }

    public void Commit()
    {
        CommittedText = text;
    }
}
