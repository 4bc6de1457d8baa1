using System;

namespace FileWrangler.WPFGUI.WindowView.Options.Interface
{
   /// <summary>
   /// Wrapper interface to an option cache.
   /// </summary>
   public interface IOptionCache
   {
      /// <summary>
      /// Gets the number of changes to the option cache.
      /// </summary>
      int ChangeCount { get; }

      /// <summary>
      /// Get a value.
      /// </summary>
      /// <typeparam name="T">
      /// The type of the default value.
      /// This is the type the return value will be coarced to.
      /// </typeparam>
      /// <param name="strPath">
      /// A path to a specific option value.
      /// </param>
      /// <param name="objDefault">
      /// The default value.
      /// </param>
      T GetValue<T>(string strPath, T objDefault);

      /// <summary>
      /// Get a value.
      /// </summary>
      /// <typeparam name="T">
      /// The type of the default value.
      /// This is the type the return value will be coarced to.
      /// </typeparam>
      /// <param name="strPath">
      /// A path to a specific option value.
      /// </param>
      /// <param name="funcDefault">
      /// A Func returning the default value.
      /// </param>
      T GetValue<T>(string strPath, Func<T> funcDefault);

      /// <summary>
      /// Set a value.
      /// </summary>
      /// <typeparam name="T">
      /// The type of the default value.
      /// This is the type the return value will be coarced to.
      /// </typeparam>
      /// <param name="strPath">
      /// A path to a specific option value.
      /// </param>
      /// <param name="tValue">
      /// The value to be set.
      /// </param>
      bool SetValue<T>(string strPath, T tValue);

      /// <summary>
      /// Get a value from the actual option container. This method bypasses the
      /// internal option caching that other method invoke.
      /// </summary>
      /// <typeparam name="T">
      /// The type of the default value.
      /// This is the type the return value will be coarced to.
      /// </typeparam>
      /// <param name="strPath">
      /// The path to a specific option value.
      /// </param>
      /// <param name="objDefault">
      /// The default value.
      /// </param>
      /// <returns>value</returns>
      T GetValueDirect<T>(string strPath, T objDefault);

      /// <summary>
      /// Save settings.
      /// </summary>
      void Save();

      /// <summary>
      /// Resets the Option cache.
      /// </summary>
      void Clear();
   }
}
