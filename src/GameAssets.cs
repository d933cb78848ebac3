/*
 * Holds the art, tile color sets and audio clips assigned in the inspector, and exposes them
 * through a static instance set in Awake so other code reaches them as GameAssets.Ini. Awake
 * applies the sprite set and tile color indices stored in the save data, so GameManager.PlayerData
 * must already be loaded when this Awake runs. Choosing a set writes its index back into the save
 * data and replaces the static active set. Only a sprite change raises an event so pieces redraw.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameAssets : MonoBehaviour
{
   public static GameAssets Ini;

   [Header("Piece Sprites")] 
   public PieceSprites[] SpriteList;
   public static PieceSprites ActiveSprites;

   [Header("Tile Colors")] 
   public TileColors[] TileColorsList;
   public static TileColors ActiveTileColors;

   [Header("Tile Sprites")] 
   public Sprite EffectSpikesDown;
   public Sprite EffectSpikesUp;
   public Sprite EffectConveyer1;
   public Sprite EffectConveyer2;
   public Sprite EffectConveyer3;
   public Sprite EffectBlocked;
   public Sprite EffectPortalOrange1;
   public Sprite EffectPortalOrange2;
   public Sprite EffectPortalOrange3;
   public Sprite EffectPortalBlue1;
   public Sprite EffectPortalBlue2;
   public Sprite EffectPortalBlue3;
   public Sprite EffectBeam;
   public Sprite PickupMaterial1;
   public Sprite PickupMaterial3;
   public Sprite PickupPieceShield;
   public Sprite PickupPieceHeal;

   public LaserController LaserTile;

   [Header("Tile Effects")] 
   public BeamAttack BeamAttack;

   [Header("Game Music")] 
   public AudioClip TitleMusic;
   public AudioClip GameplayMusic;
   public AudioClip CreditsMusic;

   [Header("Piano Ostinatos")] 
   public List<AudioClip> PianoOstinatos = new List<AudioClip>();

   [Header("Sound Effects")] 
   public AudioClip TakePieceSFX;
   public AudioClip PlacePawn;
   public AudioClip PromotePieceSFX;
   public AudioClip LoseTileSFX;
   public AudioClip UnlockTileSFX;

   public AudioClip SeltenixIntro;
   public AudioClip ButtonSFX;
   public AudioClip GameOver;

   private void Awake()
   {
      Ini = this;

      SetSprite(GameManager.PlayerData.Data.SelectedSpriteList);
      SetTileColors(GameManager.PlayerData.Data.SelectedColorTiles);
   }

   public void SetSprite(int _index)
   {
      // An index at or past the end falls back to set 0, so a saved index 4 with three sets
      // selects set 0. Negative indices are not caught here.
      if (_index >= SpriteList.Length)
         _index = 0;

      GameManager.PlayerData.Data.SelectedSpriteList = _index;

      // ActiveSprites is static, so every reader sees the new set as soon as this line runs.
      ActiveSprites = SpriteList[_index];

      EventManager.UpdatePieceSprites();
   }

   public int GetSpriteIndex(PieceSprites _sprites)
   {
      for (int i = 0; i < SpriteList.Length; i++)
      {
         if (SpriteList[i] == _sprites)
         {
            return i;
         }
      }

      // Returns 0 both for the first set and for a set that is not in the list.
      return 0;
   }

   public void SetTileColors(int _index)
   {
      // Uses the same fallback as SetSprite but raises no event, so tiles pick up the new colors
      // only when they next read ActiveTileColors.
      if (_index >= TileColorsList.Length)
         _index = 0;

      GameManager.PlayerData.Data.SelectedColorTiles = _index;

      ActiveTileColors = TileColorsList[_index];
   }

   public int GetTileIndex(TileColors _tiles)
   {
      for (int i = 0; i < TileColorsList.Length; i++)
      {
         if (TileColorsList[i] == _tiles)
         {
            return i;
         }
      }

      return 0;
   }
}
