using System.Collections.Generic;
using System.Collections.ObjectModel;
using ProfanityFilter.ProfanityFilter.Interfaces;
using UnityEngine;
using Utilities;

namespace ProfanityFilter.ProfanityFilter
{
    /// <summary>
    /// Words are kept in the trimmed, lowercased form that Add stores. The list starts from
    /// whatever the stored word files hold.
    /// </summary>
    public class AllowList : IAllowList
    {
        /// <summary>
        /// All the allowed terms.
        /// </summary>
        private List<string> _allowList;

        #region Initialization

        public AllowList()
        {
            // AllowPersist is a component, so it needs a GameObject to live on. This one exists
            // only for loading. Creating GameObjects requires Unity's main thread, so this
            // constructor does too.
            GameObject tempGameObject = new GameObject("Allow List Initializer");
            AllowPersist allowPersist = tempGameObject.AddComponent<AllowPersist>();

            _allowList = allowPersist.RetreiveStoredWords(allowPersist.StoredWordFiles());

            // Destroy is deferred to the end of the frame, and the word list has already been read
            // by then.
            GameObject.Destroy(tempGameObject);
        }

        #endregion

        #region Collection Properties

        /// <summary>
        /// The <see cref="AllowList"/> as an <see cref="ReadOnlyCollection{T}"/>
        /// </summary>
        public ReadOnlyCollection<string> ToList => _allowList.AsReadOnly();

        #endregion

        #region Collection Operations

        /// <summary>
        /// Add a word to the <see cref="AllowList"/>.
        /// </summary>
        /// <param name="wordToAllowlist">Word to be excluded from profanity filtering.</param>
        public void Add(string wordToAllowlist)
        {
            // The word is normalised before the duplicate check, so " Word" and "word" count as
            // one entry. A null argument throws here.
            string cleanedUpWord = wordToAllowlist.Trim().ToLower();
            
            if (Contains(cleanedUpWord))
            {
                return;
            }
            
            _allowList.Add(cleanedUpWord);
        }

        /// <summary>
        /// Check if <see cref="AllowList"/> contains word.
        /// </summary>
        /// <param name="wordToCheck">Word to check if in <see cref="AllowList"/>.</param>
        /// <returns><c>true</c> if <see cref="AllowList"/> contains the word.</returns>
        public bool Contains(string wordToCheck)
        {
            return _allowList.Contains(wordToCheck);
        }

        /// <summary>
        /// Count of words in <see cref="AllowList"/>.
        /// </summary>
        public int Count => _allowList.Count;
        
        /// <summary>
        /// Clears the <see cref="AllowList"/>. Does not modify file.
        /// </summary>
        public void Clear()
        {
            _allowList.Clear();
        }

        /// <summary>
        /// Removes a specific word from the <see cref="AllowList"/>. Must match string exactly.
        /// Removing something does not add it back into the <see cref="BadWordList"/>.
        /// </summary>
        /// <param name="wordToRemove">Word to be removed from the <see cref="AllowList"/>.</param>
        /// <returns><c>true</c> If word was removed. <c>false</c> If word not found.</returns>
        public bool Remove(string wordToRemove)
        {
            return _allowList.Remove(wordToRemove);
        }

        #endregion
    }
}
