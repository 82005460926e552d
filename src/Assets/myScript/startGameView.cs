using UnityEngine;
using UnityEngine.UI;
using GUIAnimSystem;

public class startGameView : MonoBehaviour
{
    public GAui ice1;
    public GAui ice2;
    public GAui body;

    // Use this for initialization
    void Start()
    {

        // The two ice pieces and the body slide in from the top together when the view starts.
        ice1.MoveIn(GUIAnimSystem.eGUIMove.FromTop);
        ice2.MoveIn(GUIAnimSystem.eGUIMove.FromTop);
        body.MoveIn(GUIAnimSystem.eGUIMove.FromTop);

    }

    // Update is called once per frame
    void Update()
    {
    }
}
