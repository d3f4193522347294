/*
 * Shows one of several scene objects at a time, chosen by index.
 */
using UnityEngine;

public class CharSelectionManager : MonoBehaviour
{
    [SerializeField] private GameObject[] characterPrefabs;
  
    public void ChangeCharacter(int index)
    {
        for (int i = 0; i < characterPrefabs.Length; i++)
        {
            characterPrefabs[i].SetActive(false);
        }

        // Everything is hidden first, so exactly one object stays active. An index outside the
        // array throws.
        characterPrefabs[index].SetActive(true);
    }

  

    // Update is called once per frame
    void Update()
    {
        
    }
}
