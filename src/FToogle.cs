/*
 * Lays out num copies of a template in a horizontal row centred on this object. Each copy sits one
 * cell size plus spacing from the next. Init only adds children, so calling it again stacks
 * another row.
 */
using UnityEngine;

public class FToogle : MonoBehaviour
{
    [SerializeField]
    GameObject mObjTempalte;

    [SerializeField]
    float mfSpacing;

    [SerializeField]
    float mfCellSize;    

    public int miShowIdx = 0;

    public void Init(int num)
    {
        float _startpos;

        if((num%2).Equals(0))
        {
            // Even-count branch. Example: cell 20, spacing 10, num 4 gives start -30-15=-45.
            _startpos = -(num / 2 - 1) * (mfCellSize + mfSpacing) - (mfCellSize + mfSpacing) / 2f;
        }
        else
        {
            // An odd count puts the middle copy at 0: cell 20, spacing 10 and num 3 give start -30
            // and copies at -30, 0 and 30.
            _startpos = -(num / 2) * (mfCellSize + mfSpacing);
        }        

        for (int i = 0; i < num; i++)
        {
            GameObject _obj = Instantiate(mObjTempalte);

            _obj.transform.SetParent(transform);
            _obj.transform.localScale = Vector3.one;
            _obj.transform.localPosition = new Vector3(_startpos + i * (mfCellSize + mfSpacing), 0, 0);
            _obj.transform.localRotation = Quaternion.identity;
        }        
    }

    
}
