/*
 * Shows floating "+N" text meshes for points, gold and stamina. Start moves each mesh to the UI
 * sorting layer and parents it to the main camera, one point mesh per frame. Point texts come from
 * a list of inactive meshes, while gold and stamina each reuse a single mesh, so a new value
 * replaces the one on screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Gameplay
{
    public class TextMeshManager : MonoBehaviour
    {
        public List<TextMesh> listTextMesh;

        [SerializeField]
        private TextMesh textMeshGold;
        [SerializeField]
        private TextMesh textMeshStamina;

        public static Vector3 textMeshPosition = Vector3.zero;

        IEnumerator Start()
        {
            for (int i = 0; i < listTextMesh.Count; i++)
            {
                listTextMesh[i].GetComponent<MeshRenderer>().sortingLayerName = "UI";
                // Parenting to the camera makes the text travel with the view once it is shown.
                listTextMesh[i].transform.parent = Camera.main.transform;
                yield return null;
            }
            textMeshGold.GetComponent<MeshRenderer>().sortingLayerName = "UI";
            textMeshGold.transform.parent = Camera.main.transform;
            textMeshStamina.GetComponent<MeshRenderer>().sortingLayerName = "UI";
            textMeshStamina.transform.parent = Camera.main.transform;
        }

        public void ShowPointTextMesh(int bonusValue, Vector3 position)
        {
            for (int i = 0; i < listTextMesh.Count; i++)
            {
                // Takes the first inactive mesh; if every mesh is already showing, this bonus
                // displays no text.
                if (!listTextMesh[i].gameObject.activeSelf)
                {
                    listTextMesh[i].text = string.Format("+{0}", bonusValue);
                    listTextMesh[i].transform.position = position;
                    listTextMesh[i].gameObject.SetActive(true);
                    break;
                }
            }
        }

        public void ShowGoldTextMesh(int bonusValue, Vector3 position)
        {
            textMeshGold.text = string.Format("+{0}", bonusValue);
            // Example: position (4, 1) puts the text at (4.5, 4, 0), above and slightly right of
            // the source.
            textMeshGold.transform.position = new Vector3(position.x + 0.5f, position.y + 3, 0);
            textMeshGold.gameObject.SetActive(true);
        }

        public void ShowStaminaTextMesh(int bonusValue, Vector3 position)
        {
            textMeshStamina.text = string.Format("+{0}", bonusValue);
            textMeshStamina.transform.position = new Vector3(position.x + 0.5f, position.y + 3, 0);
            textMeshStamina.gameObject.SetActive(true);

        }
    }
}
