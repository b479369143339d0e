/*
 * Walks a character along road cells: every 0.1 seconds it turns toward targetPos and sets the
 * Forward parameter, and every two seconds DetectTarget picks a neighbouring road cell.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharController : MonoBehaviour
{
    private Animator m_Animator;
    float y_Ground;

    float interval = 0.1f;
    Vector3 targetPos = Vector3.zero;
    float intervDetectTarget = 2;
    /// <summary>
    /// Starting at the interval makes the very first DoIt call pick a target.
    /// </summary>
    float timeDetectTarget = 2;

    void Start()
    {
        y_Ground = transform.position.y;
        m_Animator = GetComponent<Animator>();
        m_Animator.Stop();

        InvokeRepeating("DoIt", 0, interval);
    }

    void Update()
    {

    }

    void DoIt() {
        transform.position = new Vector3(transform.position.x, y_Ground, transform.position.z);
        // The animator is stopped in Start and stepped here by the same interval, so animation
        // advances only through this call.
        m_Animator.Update(interval);

        Vector3 localVec = transform.InverseTransformPoint(targetPos);

        // Within 1 unit of the target the character stands still; otherwise it turns 10 degrees
        // toward the target's side and walks only while the target is ahead.
        if (localVec.magnitude > 1f) {
            if (localVec.x > 0) {
                transform.Rotate(Vector3.up, 10);

            }
            if (localVec.x < 0) {
                transform.Rotate(Vector3.up, -10);
            }
            if (localVec.z > 0) {
                m_Animator.SetFloat("Forward", 1);
            } else {
                m_Animator.SetFloat("Forward", 0);
            }
        } else {
            m_Animator.SetFloat("Forward", 0);
        }
        

        timeDetectTarget += interval;
        if (timeDetectTarget >= intervDetectTarget) {
            DetectTarget();
        }
    }

    void DetectTarget() {
        timeDetectTarget = 0;

        // The 2.5 offset is added before truncating to a cell index.
        int curPosX = (int)((transform.position.x + 2.5f) / GameField.sizeCell);
        int curPosY = (int)((transform.position.z + 2.5f) / GameField.sizeCell);

        List<Vector3> roadPositionsAround = new List<Vector3>();

        for (int i = curPosX - 1; i < curPosX + 2; i++) {
            for (int j = curPosY - 1; j < curPosY + 2; j++) {
                // These conditions skip the centre and four diagonals, keeping only the four side
                // neighbours.
                if (i != curPosX || j != curPosY)
                    if (i != curPosX - 1 || j != curPosY - 1)
                        if (i != curPosX + 1 || j != curPosY + 1)
                            if (i != curPosX - 1 || j != curPosY + 1)
                                if (i != curPosX + 1 || j != curPosY - 1)
                                    if (GameField.inst.GetBlockType(i, j) == GameField.blockTypes.road)
                                        roadPositionsAround.Add(GameField.inst.cells[i, j].position);

            }
        }
        if (roadPositionsAround.Count == 1) {
            targetPos = roadPositionsAround[0];
        } else if (roadPositionsAround.Count == 0) {
            // With no adjacent road, the previous target is kept.
            return;
        } else if (roadPositionsAround.Count > 1) {
            // One road behind the character is dropped so it tends not to turn back; breaking
            // right away avoids modifying the list mid-iteration.
            foreach (Vector3 v in roadPositionsAround) {
                Vector3 localPos = transform.InverseTransformPoint(v);
                if (localPos.z < 0) {
                    roadPositionsAround.Remove(v);
                    break;
                }
            }
            targetPos = roadPositionsAround[Random.Range(0, roadPositionsAround.Count)];
        }
    }
}
