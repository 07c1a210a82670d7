// Stand-in of 2D Toolkit's text mesh for running the game's scripts here: the text it shows.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
    public string text { get; set; }

    public void Commit() { }
}
