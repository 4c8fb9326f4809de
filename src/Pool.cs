using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Prebuilt object pools keyed by tag; Spawn reuses objects in round robin and never creates new
/// ones.
/// </summary>
public class Pool : MonoBehaviour
{
    [System.Serializable] //permet d'afficher et de remplir les entrées dans l'inspector
    public struct PoolEntry  //on créer un "objet' nommét entry avec plusieurs paramétre
                            //on aura besoin d'une étiquette (tag),
                            //de l'object en question (obstacle)
                            //et de la quatité (amout)
    {
        public string tag;   
        public GameObject element;
        public int amount;

    }

    public PoolEntry[] poolEntries; //On en fait un tableau, ce qui permet de stocker toutes les differents pieces et de nouvelles quand on en aura plusieurs.


    //le dictionnaire est static pour etre utilisé par les fonctions Spawn static
    static Dictionary<string, Queue<GameObject>> objectsDictionary = new Dictionary<string, Queue<GameObject>>(); //1er parametre pour la clé et second pour l'element a mettre dans le dictionnaire


    private void Awake() //Appelé à l'instaciation du gameObject et avant le start
    {
        // Rebuilt on Awake because a static field survives a scene reload while the pooled objects
        // it held are destroyed.
        objectsDictionary = new Dictionary<string, Queue<GameObject>>();

        foreach (PoolEntry entry in poolEntries) //pour chaque entrée du pool
        {
            //on crée une file pour chaque tag qui n'est pas encore dans le dictionnaire
            if (!objectsDictionary.ContainsKey(entry.tag))
            {
                Queue<GameObject> tempQueue = new Queue<GameObject>();

                //l'objet possede un nombre de copie "amount"

                for (int i = 0; i < entry.amount; i++) //donc pour toutes les copies
                {
                    // Copies are children of the pool so they stay grouped.
                    GameObject tempGameObject = Instantiate(entry.element, transform); //instancie la piece
                    tempGameObject.name = entry.element.name + string.Format("[{0}]", i); //nomme la copie avec son numero
                    tempGameObject.SetActive(false); //desactive l'objet instancié
                    tempQueue.Enqueue(tempGameObject); //rajoute la piece dans la file temporaire
                }
                objectsDictionary.Add(entry.tag, tempQueue); //ajoute la file temporaire dans le dictionnaire utilisé
            }
            
        }
    }

    //plusieurs fonctions spawn, ce principe de "surchage" permet a une meme fonction d'etre reutilisée avec differents paramétres.
    public static GameObject Spawn(string tag) //on peut spawn avec 1 seule variable *yep*
    {
        // An unknown tag throws; a zero amount leaves an empty queue and Dequeue throws.
        GameObject tempGameObject = objectsDictionary[tag].Dequeue(); //on enleve l'object de la pile
        // Toggling off then on forces OnDisable and OnEnable even on an object already active, so
        // pooled scripts reset.
        tempGameObject.SetActive(false); //avant de le reactiver pour etre sur que tout soit bien reinitialisé
        tempGameObject.SetActive(true);

        // The object is requeued at once, so once every copy is in use the oldest active one is
        // taken and moved.
        objectsDictionary[tag].Enqueue(tempGameObject); //renvoi l'object a la fin de la pile
        return tempGameObject; //et enfin returned l'objet :)
    }
    //surchage de la fonction spawn qui positionne et tourne le gameObject recuperé dans le dictionnaire
    public static GameObject Spawn(string tag, Vector3 position, Quaternion rotation)
    {
        // Position and rotation are set after activation, so OnEnable scripts see the old
        // transform.
        GameObject tempGameObject = Spawn(tag); //utilise le premiere methode SPAWN par simplification de code 

        tempGameObject.transform.position = position; //positionne le gameObject
        tempGameObject.transform.rotation = rotation; //et effectue sa rotation

        return tempGameObject; //renvoi le gameObject
    }

    //surchage de la fonction spawn qui prend en plus un "parent" en parametre 
    public static GameObject Spawn(string tag, Transform parent)
    {
        GameObject tempGameObject = Spawn(tag);

        tempGameObject.transform.parent = parent;

        //on set le localScale et la position local de l'objet sur (0,0,0) et (1,1,1) respective
        tempGameObject.transform.localPosition = Vector3.zero;
        tempGameObject.transform.localScale = Vector3.one;

        //puis on le detache du parent
        tempGameObject.transform.parent = null;

        return tempGameObject;
    }

}
