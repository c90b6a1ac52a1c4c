/*
 * Exposes its own component through a static Instance, which stays null until Start has run;
 * GetData does nothing.
 */
using UnityEngine;

public class MessageDataManager : MonoBehaviour {
   private static MessageDataManager instance;
  
   public static MessageDataManager Instance
   {
       get { return instance; }
   }

    // Use this for initialization
   void Start()
   {
       instance = transform.GetComponent<MessageDataManager>(); 
   }

   public void GetData()
   {
       
   }
}
