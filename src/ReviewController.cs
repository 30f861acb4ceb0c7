using UnityEngine;
using System.Runtime.InteropServices;

public class ReviewController : MonoBehaviour
{
    [DllImport("__Internal")]
    private static extern void openInAppReview();

    public static void CheckReview(){
        string[] ids = new string[] { "1", "2", "4", "6" };
        int winResult = 3;
        for(int i = 0; i< ids.Length; i++){
            if(GameData.HasGameResult(ids[i],winResult) && GameData.DidReviewChapter(ids[i]) == false)
            {
                GameData.SetReviewChapter(ids[i]);
                AskForReview();
                return;
            }
        }
    }

    public static void AskForReview(){
        Debug.Log("AskForReview");
#if UNITY_EDITOR

#elif UNITY_IOS
    openInAppReview();
#elif UNITY_ANDROID

#endif
    }
}
