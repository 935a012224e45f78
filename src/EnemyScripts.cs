/*
 * Walks a passenger toward a target while the game manager's door is open. On reaching a "Finish"
 * trigger it counts itself in the shared pickPassenger tally and removes itself, and the third
 * arrival reveals the door-close control.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EnemyScripts : MonoBehaviour
{
    public Transform target;
    Animator animator;
    private Transform myTransform;
    public float moveSpeed = 3f;
    public int rotationSpeed = 3;
    private int count;
    public int passNo;
    void Awake()
	{
		myTransform = transform; 
	}

	void Start ()
    {
        animator = GetComponent<Animator>();
	}

	void Update ()
    {
        if (GameManager.Instance.doorOpen)
        {
            animator.SetTrigger("Walk");
            // Each frame turns only a rotationSpeed*deltaTime fraction of the way toward the
            // target, which is about 5% at speed 3 and 60 fps.
            myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(target.position - myTransform.position), rotationSpeed * Time.deltaTime);
            myTransform.position += myTransform.forward * moveSpeed * Time.deltaTime;
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Finish")
        {
            GameManager.Instance.pickPassenger++;
            if (GameManager.Instance.pickPassenger >= 3)
            {
                GameManager.Instance.doorClose.SetActive(true);
            }
            Destroy(gameObject);
        }
    }
}
