/*
 * Switches between two page objects with a horizontal flip. The visible page shrinks on X to zero,
 * is swapped for the other page, and that page grows back to full width. _curPageIndex is 1 or 2
 * while a page rests and 0 while a flip runs, with _nextTargetPageIndex holding the destination.
 * The coroutine quits as soon as _curPageIndex leaves 0, so FirstPage or SecondPage can cut a flip
 * short and snap to a page.
 */
using UnityEngine;
using System.Collections;

public class UIFlipAnimation : MonoBehaviour {

	[SerializeField]
	private GameObject _firstObj = null;
	[SerializeField]
	private GameObject _secondObj = null;

	private int _nextTargetPageIndex = 0;
	private int _curPageIndex = 1;

	/// <summary>
	/// Scale change per second. At 10, each half of the flip takes about 0.1 s.
	/// </summary>
	private float _flipSpeed = 10.0f;

	/// <summary>
	/// The second page starts hidden and is placed over the first, so the flip swaps them in place.
	/// </summary>
	private void Start()
	{
		_secondObj.SetActive( false );

		_secondObj.transform.position = _firstObj.transform.position;
	}

	public void FirstPage( bool force = false )
	{
		if ( force == true ) {
			_curPageIndex = 1;

			_firstObj.transform.localScale = Vector3.one;
			_firstObj.transform.gameObject.SetActive( true );

			_secondObj.transform.localScale = Vector3.one;
			_secondObj.transform.gameObject.SetActive( false );
		
		} else {
			// A flip is running. If it already heads for page 1 it is left alone. Otherwise both
			// pages snap so page 1 is shown, and the running coroutine exits because the index is
			// no longer 0.
			if ( _curPageIndex == 0 ) {
				if ( _nextTargetPageIndex == 1 ) {
					return;
				}

				_curPageIndex = 1;

				_firstObj.transform.localScale = Vector3.one;
				_firstObj.transform.gameObject.SetActive( true );
				
				_secondObj.transform.localScale = Vector3.one;
				_secondObj.transform.gameObject.SetActive( false );

				return;

			} else if ( _curPageIndex == 1 ) {
				return;

			} else if ( _curPageIndex == 2 ) {
				_curPageIndex = 0;
				_nextTargetPageIndex = 1;

				StartCoroutine( processFlipAnimation( _secondObj.transform, _firstObj.transform ) );

				return;
			}
		}
	}

	public void SecondPage( bool force = false )
	{
		if ( force == true ) {
			_curPageIndex = 2;

			_firstObj.transform.localScale = Vector3.one;
			_firstObj.transform.gameObject.SetActive( false );
			
			_secondObj.transform.localScale = Vector3.one;
			_secondObj.transform.gameObject.SetActive( true );
			return;
		}

		// Mirrors FirstPage: a flip already heading for page 2 continues, and a flip the other way
		// is replaced by an immediate snap to page 2.
		if ( _curPageIndex == 0 ) {
			if ( _nextTargetPageIndex == 2 ) {
				return;
			}

			_curPageIndex = 2;

			_firstObj.transform.localScale = Vector3.one;
			_firstObj.transform.gameObject.SetActive( false );
			
			_secondObj.transform.localScale = Vector3.one;
			_secondObj.transform.gameObject.SetActive( true );

			return;

		} else if ( _curPageIndex == 2 ) {
			return;

		} else if ( _curPageIndex == 1 ) {
			_curPageIndex = 0;
			_nextTargetPageIndex = 2;

			StartCoroutine( processFlipAnimation( _firstObj.transform, _secondObj.transform ) );

			return;
		}
	}

	private IEnumerator processFlipAnimation( Transform obj1, Transform obj2 )
	{
		float	scale 		= 1.0f;
		Vector3 newScale	= Vector3.one;

		while ( scale > 0.0f ) {
			if ( _curPageIndex != 0 ) {
				yield break;
			}

			newScale.x = scale;
			obj1.transform.localScale = newScale;

			yield return null;

			// Scale can step below zero here, which ends the loop. The last value actually applied
			// stays in newScale.
			scale -= Time.deltaTime * _flipSpeed;
		}

		NGUITools.SetActive( obj1.gameObject, false );
		NGUITools.SetActive( obj2.gameObject, true );
		
		// The incoming page starts at the same narrow X scale the outgoing page last showed, so
		// there is no jump at the swap.
		obj2.transform.localScale = newScale;
		
		while ( scale < 1.0f ) {
			if ( _curPageIndex != 0 ) {
				yield break;
			}
			
			newScale.x = scale;
			obj2.transform.localScale = newScale;
			
			yield return null;
			
			scale += Time.deltaTime * _flipSpeed;
		}

		// Both loops end on a value just past their limit, so full scale is set explicitly before
		// the destination index is committed.
		obj1.transform.localScale = Vector3.one;
		obj2.transform.localScale = Vector3.one;

		_curPageIndex = _nextTargetPageIndex;
	}
}
