/*
 * Shows the mission text for GameConstants.activeLevel when the dialog starts. After 4.5 seconds
 * it sets the child Animator's complete flag, and 1.2 seconds later it deactivates its own
 * GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogScript : MonoBehaviour
{
    public Text dialogText;
    public GamePlayManager gpm;

    // Use this for initialization
    void Start()
    {
        // Levels 1 to 10 each have a text; any other level falls to default, which leaves the Text
        // with whatever it already holds.
        switch (GameConstants.activeLevel)
        {
            case 1:
                dialogText.text = "Some Hunters are Trying to Loot Your Treasure, Turn them into Dust!";
                break;
            case 2:
                dialogText.text = "Annihilate Three Hunters in Cairo Area and then Destroy 2 Gangster in PharoahVille";
                break;
            case 3:
                dialogText.text = "Goto the Destination And Stop Two Hunters Causing Destruction!Then Stop Another Two Near Pyramid";
                break;
            case 4:
                dialogText.text = "Somebody stole your Mummy's Sphinx, Destroy 4 Cars by Punching them to Calm Your Mommy!";
                break;
            case 5:
                dialogText.text = "Annihilate two Hunters in Alexandria and then Turn 4 Gangster to Dust near Sphynx";
                break;
            case 6:
                dialogText.text = "Someone Made Your Mummy Mad, Fight and Kill 7 People Near You!";
                break;
            case 7:
                dialogText.text = "Goto the Destination And Kill Three Hunters Causing Destruction!Then Stop Another Four Near Pyramid";
                break;
            case 8:
                dialogText.text = "Goto the Pyramid And Stop Four Hunters Causing Destruction!Then Stop Another Four Near Sphynx";
                break;
            case 9:
                dialogText.text = "Some Hunters Around The City Beat Up Your Friend, Teach them A Good Lesson!";
                break;
            case 10:
                dialogText.text = "Your Hero has Gone Berserk! Kill 5 Public Civilians!";
                break;
            default:
                break;
        }
        // Invoke looks scaleDown up by name, so renaming that method stops the timer chain.
        Invoke("scaleDown",4.5f);
    }

    public void scaleDown()
    {
        // GetComponentInChildren also searches this object itself and takes the first Animator
        // found; the later hide waits 1.2 seconds after the flag is set.
        gameObject.GetComponentInChildren<Animator>().SetBool("complete",true);
        Invoke("hideDialog",1.2f);
    }

    public void hideDialog()
    {
        gameObject.SetActive(false);
    }
}
