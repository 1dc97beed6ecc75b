/*
 * Types story lines into a Text component one character at a time. PrintStoryDialogues sets an
 * inclusive range of indices into the line table and starts the first line; each later call to
 * PrintStoryDialogue types the line at the current index. While a line types, the skip and ok
 * objects are hidden. When it finishes, skip appears if more lines remain in the range, otherwise
 * ok does, and the index moves on by one.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ChatDialogues : MonoBehaviour
{
    private int start;
    /// <summary>
    /// The inclusive last index of the range, compared with incrementer once a line finishes.
    /// </summary>
    private int end;
    /// <summary>
    /// Index of the line to type next; it advances only after typing ends.
    /// </summary>
    private int incrementer;
    /// <summary>
    /// Taken from this GameObject in Awake, so a Text must sit beside this component.
    /// </summary>
    private Text dialogueText;
    public GameObject skip;
    public GameObject ok;
    private void Awake()
    {
        dialogueText = GetComponent<Text>();
    }

    void Start()
    {

    }

    /// <summary>
    /// Lines are addressed only by index, and some have no speaker prefix. Inserting or removing an
    /// entry shifts every range that callers pass in.
    /// </summary>
    private string[] StoryDialogues =
   {
             "Tom: Hey Jack it's Tom your old buddy how you doing?",
        "Jack: I’m Good! So Long We’ve Talked! Is everything ok!? ",
        "Tom: No man!!, Victor got your brother Mike.",
        "Jack: What!? Who the hell is Victor?",
        "Tom: He took over the bussiness after you left the city.",
          "Save your brother man he needs you.",
        "Jack: I am coming.",
        "Tom: Wow!! Jack you haven't changed a bit!.",
        "Jack: Where the hell is my brother.",
        "Tom: Calm down Man! I heard rumors that Victor took him in his old hotel.",
        "Jack: I swear to God I'll find that freak and kill him.",
        "Mike: Oh God! Is that you Jack..?",
        "Jack: Hey! You alright?"   ,
        "Mike: Yeah! I am good...",
        "I've never thought you would come back to this city for me.",
        "Hah! You never knew but Tomy always had an eye on you.",
        "Let's go we have things to do.",
        "Jack: Tell me everything about this damn victor?",
        "Tom: I'll tell you everything but first we have to destroy those cars he blamed me for. I know the place.",
        "Jack: Ok! I know a person Tom told me about, he deals in bombs. We need to get there.",
        "Let's get in car and get outta here before victor finds out about this shit.",
        "Jack: Hey David! I am Jack. Tom sent me to get some explosives.",
        "David: OK! By the way why you need them?",
        "Jack: That's none of your bussiness. You just have to take your money and give me what I want.",
        "David: Alright. Whatever you do just make sure never use my name.",
        "Jack: That’s a Deal.",
        "Mike: Let's go! we don't have much time.",
        "Jack: Yeah Let's go...",
        "Tom: Hey! Jack I’ve got an important information for you.",
        "Jack: yea What!??",
        "Tom: Victor smuggled some Ammunitions from terrorists and planned to take revenge from you.",
        "His crew is heading towards his mansion.",
        "Chase them, kill them and get the ammos before they reach there.",
        "Tom: Hey Jack! We got traces of Robert. Right now he is at Victor's mansion and will move from there to his hotel.",
        "Chase him and get him to the our place.",
        "But remember! don't kill him before he pops out everything he know.",
        "Jack: Thanks for the information old friend.",
        "Jack: Let's take him to our place.",
        "Mike: Yeah! Let's go...",
        "Tom: Hey Jack! You okay?",
        "Jack: Yeah! I am good. You have some information for me?",
        "Tom: Yeah! Victor is furious now after what you did to him.",
        "He has gone out of control to take revenge. He has sent his Men to your apartment to burn it down and kill you.",
        "Save your apartment and stay safe.",
        "David: Alright. Whatever you do just make sure never use my name.",
        "Jack: Deal is done!",
        "Mike: Let's go brother we don't have much time!",
        "Jack: Yeah Miky. Let's go.",
        "Tom: Hey! Jack I have an important information for you.",
        "Jack: Tell me what is it?",
        "Tom: Victor smuggled some weapons from terrorists and he plans to take revenge from you.",
        "His crew is heading towards his mention.",
        "Chase them, kill them and get the ammos before they reach there.",
        "Jack: tell me Victor; where is he!??",

        "Robert: Try hard man! I know nothing! Huh!",

        "Jack: Hit him Mike till he speak out.",

        "Robert: Victor will kill me.",

        "Jack: one more chance or I’ll kill yeah!!..",

        "Robert: F*** it. Alright I'll tell you everything I know but promise me you won't kill me.",

        "Jack: You have my word.",

        "Robert: He is out of the city.",

        "Robert: But he is coming to city on saturday for his new factory opening.",

        "And he is making a deal with other mafia gang to enhance his bussiness of drugs.",

        "And he has hired an assasin to kill you and everyone left in your family.",

        "Jack: Don't you dare shut up you shit. Tell me everything. Hit him Mikey.",

        "Robert: I swear to God I have told you everything Jack. Oh Jesus! I swear.",

        "Jack: We got everything we need to know kill him Mikey.",

        "Robert: No no no you pormised Jack. Please don't kill me I have told you everything please let me go.",

        "Jack: Let's go Mike. We need to blast that factoy Tom told us about.",
        "We have to get there before Victor comes to the city .",
        "Mike: Alright brother let's go.",

        "Jack: Brother Victor has arrived in the city and he is at his mension we must attack and kill that bastard.",

        "Mike: But brother he will have very tight security he knows we are coming and he will be ready.",

        "Jack: Don't worry Mikey I am with you I'll take care of everything. Believe me.",

        "Mike: I believe you Brother."





    };

    /// <summary>
    /// startIndex and endIndex are inclusive indices into StoryDialogues. An out-of-range index
    /// throws when the line is fetched.
    /// </summary>
    public void PrintStoryDialogues(int startIndex, int endIndex)

    {
        start = startIndex;
        end = endIndex;
        // Starts at the first line of the range; start itself is not read again here.
        incrementer = start;
        PrintStoryDialogue();
    }

    public void PrintStoryDialogue()
    {
        // Both are hidden so that neither can be pressed while a line is still typing.
        skip.SetActive(false);
        ok.SetActive(false);
        // Cleared because PrintText appends characters instead of replacing the text.
        dialogueText.text = string.Empty;
        GetString(incrementer, StoryDialogues);
    }


    private void OnDisable()
    {
        ok.SetActive(false);
    }

    /// <summary>
    /// takes all string of array i.e whole dialogues
    /// </summary>
    /// <param name="strIndex"></param>
    /// <param name="toShowString"></param>

    public void GetString(int strIndex, string[] toShowString)
    {


        // Each call starts its own coroutine, which appends to dialogueText.
        StartCoroutine(PrintText(toShowString[strIndex], dialogueText));
    }




    /// <summary>
    /// The wait comes before each character, so a 20-character line takes one second, with a sound
    /// played for each character.
    /// </summary>
    IEnumerator PrintText(string str, Text text)
    {
        for (int i = 0; i < str.Length; i++)
        {
            yield return new WaitForSeconds(0.05f);
            SoundManager.instance.PlayTextPrintSound();
            text.text += str[i];
        }
        if (incrementer < end)
        {

            skip.SetActive(true);

        }

        else
        {
            skip.SetActive(false);

            ok.SetActive(true);
        }
        // Incremented after the buttons are set, so calling PrintStoryDialogue before typing ends
        // retypes the same index. After the last line, the index sits one past end.
        incrementer++;
    }
}
