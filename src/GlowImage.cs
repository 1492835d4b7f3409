/*
 * Pulses the alpha of this object's Image between two bounds, one fixed step per frame, starting
 * downward from its current alpha. StopGlow halts the pulse and sets alpha back to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class GlowImage : MonoBehaviour {

   private float _minAlpha;
   private float _maxAlpha;

   private bool _bStartGlow;

   private bool _glowDown;
   private bool _glowUp;
   private float _alphaStep = 0.05f;

   private float _currentAlpha;

	// Use this for initialization
	void Start () {
      
	}

   // Update is called once per frame
   void Update() {
      if (_bStartGlow) {
         if (_glowDown) {
            // The 0.05 step is applied per frame rather than scaled by time, so the pulse rate
            // follows frame rate: going from 1.0 to 0.5 takes about ten frames.
            _currentAlpha -= _alphaStep;
            if (_currentAlpha <= _minAlpha) {
               _glowUp = true;
               _glowDown = false;
            }
         }

         if (_glowUp) {
            _currentAlpha += _alphaStep;
            if (_currentAlpha >= _maxAlpha) {
               _glowUp = false;
               _glowDown = true;
            }
         }

         gameObject.GetComponent<Image>().color = new Color(gameObject.GetComponent<Image>().color.r, gameObject.GetComponent<Image>().color.g, gameObject.GetComponent<Image>().color.b, _currentAlpha);
         
      }
	}

   public void StartGlow(float minAlpha, float maxAlpha) {
      _minAlpha = minAlpha;
      _maxAlpha = maxAlpha;
      _bStartGlow = true;
      _glowDown = true;
      _glowUp = false;
      // Reading the present alpha lets the pulse start from wherever the image already is, heading
      // down first.
      _currentAlpha = gameObject.GetComponent<Image>().color.a;
   }

   public void StopGlow() {
      _bStartGlow = false;
      gameObject.GetComponent<Image>().color = new Color(gameObject.GetComponent<Image>().color.r, gameObject.GetComponent<Image>().color.g, gameObject.GetComponent<Image>().color.b, 1.0f);
   }
}
