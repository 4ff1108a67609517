/*
 * Marks an inclusive range of characters in a string and makes two such ranges equal, and hash
 * alike, when their characters match ignoring case, so a range can be used as a key without
 * copying it out as a substring.
 */
using System;
namespace Dalronia.Text {
    internal
    
    struct CaseInsensitiveSlice {
        public
         string String;
        public
         int StartIndex;
        public
         int EndIndex;
        public
         CaseInsensitiveSlice(
        string value) {
            String = value;
            StartIndex = 0;
            // EndIndex is inclusive, so the whole string spans 0 to Length-1; an empty string
            // gives EndIndex -1, an empty range.
            EndIndex = value.Length-1;
        }

        public
         CaseInsensitiveSlice(
        string value,
         int startIndex,
         int endIndex) {
            String = value;
            StartIndex = startIndex;
            EndIndex = endIndex;
        }

        
        public
        override
         int
                 GetHashCode(

            ) {
            int
             hash = 0;
            for
             (
            int
             i = StartIndex; i <= EndIndex; i++) {
                // XOR ignores order and cancels pairs: "ab" and "BA" hash the same, and "aa"
                // hashes to 0; Equals still tells such slices apart.
                hash ^= char
                .ToLower(String[i]);
            }
            return
             hash;
        }

        public
        override
         bool
                 Equals(

             object
              obj) {
            if
             (obj != null && obj
             is CaseInsensitiveSlice) {
                CaseInsensitiveSlice
                 other = (
                CaseInsensitiveSlice)obj;
                // Equal differences of inclusive ends mean equal character counts, which keeps j
                // inside the other slice's range.
                if
                 (EndIndex - StartIndex == other.EndIndex - other.StartIndex) {
                    int
                     i = StartIndex;
                    int
                     j = other.StartIndex;
                    while
                     (i <= EndIndex) {
                        // char.ToLower follows the current culture.
                        if
                         (
                        char
                        .ToLower(String[i])
                        != 
                        char
                        .ToLower(other.String[j])) {
                            return
                             false;
                        }
                        i++;
                        j++;
                    }
                    return
                     true;
                } else
                    return
                     false;
            } else
                return
                 false;
        }
    }
}
