using System.Collections.Generic;
using UnityEngine;

public class ModelSelector : MonoBehaviour
{
    // Models to choose from
    public CharacterModel[] characterModels;
    // Access to Movement to set the animator when the model is changed
    public Movement movement;

    Dictionary<string, GameObject> models = new Dictionary<string, GameObject>();

    // Create the dictionary of models that have been provided and instantiate the one selected by the player
    void Awake()
    {
        for (int i = 0; i < characterModels.Length; i++)
        {
            // Model names must be unique, because Dictionary.Add throws on a duplicate key.
            models.Add(characterModels[i].modelName, characterModels[i].model);
        }

        // The saved model name must be one of the keys, otherwise the lookup throws.
        Instantiate(models[PlayerPrefsManager.GetCharacterModel()], transform);
    }

    public void ChangeModel()
    {
        // Assumes the current model is child 0. Destroy is deferred to the end of the frame, so
        // the animator is taken from the new instance directly instead of searched for.
        Destroy(transform.GetChild(0).gameObject);
        GameObject model = Instantiate(models[PlayerPrefsManager.GetCharacterModel()], transform);
        movement.animator = model.GetComponent<Animator>();
    }

    [System.Serializable]
    public struct CharacterModel
    {
        public string modelName;
        public GameObject model;
    }
}
