/*
 * One entry in the level list. Init keeps the view data and looks up the level data by id. When
 * none is found, the text and locker are left as they are and LoadLevel does nothing. Otherwise
 * the label is shown, and loading records the current level id and then loads that level's scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Panel : MonoBehaviour
{
    [SerializeField] Text text;
    [SerializeField] GameObject locker;

    LevelViewData levelViewData;
    LevelData levelData;

	void Start ()
    {		
	}

    public void Init(LevelViewData levelView)
    {
        levelViewData = levelView;
        levelData = GameManager.FindLevelDataById(levelView.Id);

        if (levelData == null)
            return;

        text.gameObject.SetActive(true);
        locker.SetActive(false);

        text.text = levelView.Text;
    }

    public void LoadLevel()
    {
        if (levelData == null)
            return;

        GameManager.SetCurrentLevel(levelViewData.Id);
        SceneManager.LoadScene(levelViewData.Scene);
    }
}
