/*
 * Maps a numeric score to one of five 20-point bands, each pairing an emoticon prefab with a voice
 * clip. PlayJudgeFeedback plays the band's clip on the "VO_Pool" channel, spawns its emoticon at
 * the given pose and keeps both. A caller can then compare a finished clip against pCurrentJudgeVO
 * and remove the spawned object with DestroyEmoticon. Being serializable, each instance is filled
 * in from the inspector.
 */
using UnityEngine;

[System.Serializable]
public class JudgeReactions
{
    //VeryNeg
    public GameObject	_Emoticon_VeryNegative;
    public AudioClip	_VO_VeryNegative;

    //Neg
    public GameObject	_Emoticon_Negative;
    public AudioClip	_VO_Negative;

    //InBetween
    public GameObject	_Emoticon_InBetween;
    public AudioClip	_VO_InBetween;

    //Positive
    public GameObject	_Emoticon_Positive;
    public AudioClip	_VO_Positive;

    //VeryPositive
    public GameObject	_Emoticon_VeryPositive;
    public AudioClip	_VO_VeryPositive;


    /// <summary>
    /// Only the latest spawned emoticon is held; a second PlayJudgeFeedback call replaces this
    /// reference, after which DestroyEmoticon reaches only the newer object.
    /// </summary>
    private GameObject CurrentEmoticon;
    private AudioClip	CurrentJudgeVO;

    /// <summary>
    /// Lets the caller tell, when a sound ends, whether it was this judge's line.
    /// </summary>
    public AudioClip pCurrentJudgeVO
    {
        get { return CurrentJudgeVO; }
    }

    public void PlayJudgeFeedback(float Score, Vector3 position, Quaternion rotation, GameObject gameObject)
    {
        // Bands are half-open and tested in order: a score of 55 fails the first two tests and
        // lands in 40 to 60 (InBetween), while 80 or anything higher reaches the final else
        // (VeryPositive).
        if (Score < 20)
        {
            CurrentJudgeVO = _VO_VeryNegative;
            SnChannel.Play(_VO_VeryNegative, "VO_Pool", 0, true, gameObject);
            CurrentEmoticon = (GameObject)GameObject.Instantiate(_Emoticon_VeryNegative);
        }
        else if (Score >= 20 && Score < 40)
        {
            CurrentJudgeVO = _VO_Negative;
            SnChannel.Play(_VO_Negative, "VO_Pool", 0, true, gameObject);
            CurrentEmoticon = (GameObject)GameObject.Instantiate(_Emoticon_Negative);
        }
        else if (Score >= 40 && Score < 60)
        {
            CurrentJudgeVO = _VO_InBetween;
            SnChannel.Play(_VO_InBetween, "VO_Pool", 0, true, gameObject);
            CurrentEmoticon = (GameObject)GameObject.Instantiate(_Emoticon_InBetween);
        }
        else if (Score >= 60 && Score < 80)
        {
            CurrentJudgeVO = _VO_Positive;
            SnChannel.Play(_VO_Positive, "VO_Pool", 0, true, gameObject);
            CurrentEmoticon = (GameObject)GameObject.Instantiate(_Emoticon_Positive);
        }
        else
        {
            CurrentJudgeVO = _VO_VeryPositive;
            SnChannel.Play(_VO_VeryPositive, "VO_Pool", 0, true, gameObject);
            CurrentEmoticon = (GameObject)GameObject.Instantiate(_Emoticon_VeryPositive);
        }

        // Instantiate was called without a pose, so the new object is placed here afterwards.
        CurrentEmoticon.transform.position = position;
        CurrentEmoticon.transform.rotation = rotation;

    }

    public void DestroyEmoticon()
    {
        // Unity's bool test on an Object is false for null or destroyed objects, so calling this
        // before any feedback, or twice, does nothing.
        if(CurrentEmoticon)
            GameObject.Destroy(CurrentEmoticon);
    }
}
