/*
 * Serializable VuMarkAbstractBehaviour subclass that adds nothing beyond an empty public
 * constructor.
 */
using System;

namespace Vuforia {
  #region PUBLIC_STRUCTS_AND_ABSTRACT_CLASSES

  /// <summary>
  ///   A Vumark Trackable.
  /// </summary>
  [Serializable]
  public class VuMarkBehaviour : VuMarkAbstractBehaviour {
    public VuMarkBehaviour() {
    }
  }

  #endregion // PUBLIC_STRUCTS_AND_ABSTRACT_CLASSES
}
