using System;

namespace Vuforia {
  #region PUBLIC_STRUCTS_AND_ABSTRACT_CLASSES

  /// <summary>
  ///   A Text Word Trackable.
  /// </summary>
  [Serializable]
  public class WordBehaviour : WordAbstractBehaviour {
    /// <summary>
    /// Empty constructor; all behaviour comes from WordAbstractBehaviour.
    /// </summary>
    public WordBehaviour() {
    }
  }

  #endregion // PUBLIC_STRUCTS_AND_ABSTRACT_CLASSES
}
