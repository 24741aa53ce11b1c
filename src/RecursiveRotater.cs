/*
 * Spins the object in place about an axis that is itself turned each frame by the following
 * entry's axis and speed. This chains rotations into nested circular motion.
 */
using UnityEngine;

// 多段で円上運動させるスクリプト
public class RecursiveRotater : MonoBehaviour
{
    [System.Serializable]
    public struct RotateData
    {
        public Vector3 axis;
        public float rotate_speed;
    }
	
	public System.Collections.Generic.List<RotateData> rotate_datas = new System.Collections.Generic.List<RotateData>();
	
	void Start(){
		
	}

	void Update(){
		if(rotate_datas.Count == 0)
			return;
				
		// Only entry 0 turns the object. Speeds are degrees per frame, without deltaTime.
		transform.RotateAround( transform.position, rotate_datas[0].axis, rotate_datas[0].rotate_speed );
		for( int i = 1; i < rotate_datas.Count; i++ )
		{
            RotateData rd = rotate_datas[i - 1];
            // Entry i-1's axis is rotated about entry i's axis by entry i's speed, so each axis
            // except the last drifts over time.
            rd.axis =  Quaternion.AngleAxis( rotate_datas[i].rotate_speed, rotate_datas[i].axis) * rotate_datas[i - 1].axis;
            // RotateData is a struct, so the edited copy must be stored back.
            rotate_datas[i - 1] = rd;
		}		
	}
}
