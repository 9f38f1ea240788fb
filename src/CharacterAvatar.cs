/*
 * Holds two sprite lists, one for menus and one for gameplay, both indexed by character id. An id
 * outside a list's range returns null instead of throwing.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterAvatar : ScriptableObject
{
    [SerializeField]
    List<Sprite> menuAvatar;
    [SerializeField]
    List<Sprite> gameplayAvatar;

    public Sprite GetMenuAvatar(int characterId)
    {
        return characterId >= 0 && characterId < menuAvatar.Count ? menuAvatar[characterId] : null;
    }

    public Sprite GetGameplayAvatar(int characterId)
    {
        return characterId >= 0 && characterId < gameplayAvatar.Count ? gameplayAvatar[characterId] : null;
    }
}
