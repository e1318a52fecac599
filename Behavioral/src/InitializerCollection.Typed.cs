/*
 * Combines several initializers into one: subclasses register them through AddInitializer, and
 * SetUp runs each one in the order it was added, against the same target.
 */
using System.Collections.Generic;
using Behavioral.Private;

namespace Behavioral {
  public class InitializerCollection<TTarget> : IInitializer<TTarget>, IInitializerMarker, IContextGetter, IContextSetter {
    private ICollection<IInitializer<TTarget>> initializers;
    public InitializerCollection () {
      this.initializers = new List<IInitializer<TTarget>>();
    }
    #region Protected
    protected void AddInitializer (IInitializer<TTarget> initializer) {
      this.initializers.Add(initializer);
    }
    #endregion
    #region IInitializer
    /// <summary>
    /// Because target is passed by ref, a later initializer sees, or can replace, whatever an
    /// earlier one assigned.
    /// </summary>
    public void SetUp (ref TTarget target) {
      foreach (var initializer in this.initializers) initializer.SetUp(ref target);
    }
    #endregion
  }
}
