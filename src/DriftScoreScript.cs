using UnityEngine;

// Sits on DriftScores: hands a finished task's or bonus's scores to the level's scores.
public class DriftScoreScript : MonoBehaviour
{
    public void TaskDone(int scores)
    {
        FindObjectOfType<GameScript>().AddDriftScores(scores);
    }
}
