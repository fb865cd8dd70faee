/*
 * Holds inspector references for the level-select screen: level labels, lock icons, side
 * animators, arrows and a status text.
 */
using UnityEngine;

public class SelectLevelManager : MonoBehaviour 
{
	public GameObject[] levelTextItems;
	public GameObject[] levelLockItems;

	public Animator soonAnimator;

	private int levelCounter;

	public Animator leftLevelsAnim;
	public Animator rightLevelsAnim;

	public GameObject arrowLeftGO;
	public GameObject arrowRightGO;
	
	public UnityEngine.UI.Text statustext;
}
