/*
 * Sets boundary and break flags on a slot list of character entries, resolves bidirectional levels
 * for a text, and turns hyphen positions into break flags. Three pair tables built in the static
 * constructor drive the flags. MarkOpportunities sets sentence-boundary flags from adjacent
 * sentence-break classes, then word-boundary flags whose table states may call for a backward or
 * forward scan; ApplyTailoring sets line, word or mandatory break flags and applies per-code-point
 * overrides. The level code runs an explicit, a weak and an implicit pass, which share each
 * entry's Level field as a type slot and write run levels into text.Values. Hyphenate needs the
 * word-boundary flags to find words and hands each word to the Hyphenator.
 */
using System;
using System.Collections.Generic;
using Dalronia.Collections;
using Dalronia.Fonts;
using Dalronia.Publisher.Output;
using CharEntryList = Dalronia.Collections.SlotCollection<Dalronia.Text.TextData.CharEntry>;

namespace Dalronia.Text
{
    partial class Unicode
    {
        #region Algorithm

        /// <summary>
        /// primaryPairs[a][b] is true when an entry of sentence-break class b that follows one of
        /// class a starts a new sentence. Both indices must be below 10.
        /// </summary>
        private static bool[][] primaryPairs;

        /// <summary>
        /// Indexed by the classes GetSecondaryClass returns (0 to 12, with 11 and 12 for positions
        /// before and after the list). The values 0 to 6 are read by IsSecondaryBreak.
        /// </summary>
        private static byte[][] secondaryStates;

        /// <summary>
        /// Indexed by GetLineClass results (0 to 37, with 36 and 37 for positions before and after
        /// the list). The values 0 to 4 are read by GetWordBreakFlags.
        /// </summary>
        private static byte[][] wordStates;

        /// <summary>
        /// Embedding pushes that would go above this level are ignored.
        /// </summary>
        private const int MaxEmbeddingDepth = 61;

        /// <summary>
        /// These codes are compared with an entry's BreakClass; the level passes also store them in
        /// its Level field while types are being resolved.
        /// </summary>
        private const int BidiL = 0;
        private const int BidiLRE = 1;
        private const int BidiLRO = 2;
        private const int BidiR = 3;
        private const int BidiAL = 4;
        private const int BidiRLE = 5;
        private const int BidiRLO = 6;
        private const int BidiPDF = 7;
        private const int BidiEN = 8;
        private const int BidiES = 9;
        private const int BidiET = 10;
        private const int BidiAN = 11;
        private const int BidiCS = 12;
        private const int BidiNSM = 13;
        private const int BidiBN = 14;
        private const int BidiB = 15;
        private const int BidiS = 16;
        private const int BidiWS = 17;
        private const int BidiON = 18;

        /// <summary>
        /// Cleared before WordBreak or HyphenBreak is written, so the new break kind replaces
        /// whatever those bits held.
        /// </summary>
        private const TextFlags BreakFlagsMask = ( TextFlags )0x78;

        /// <summary>
        /// Override state of the current embedding: Normal keeps each character's class, Skip
        /// forces BidiL and Reset2 forces BidiR.
        /// </summary>
        private enum ShiftState
        {
            Normal = 0,
            Skip,
            Reset2
        }

        /// <summary>
        /// The tables are filled by overlapping writes in which a later assignment wins, so the
        /// order of the blocks below is part of the data.
        /// </summary>
        static Unicode()
        {
            int nI, nJ;

            primaryPairs = new bool[10][];
            for( nI = 0; nI < 10; nI++ )
                primaryPairs[ nI ] = new bool[ 10 ];

            for( nI = 0; nI < 10; nI++ )
                for( nJ = 0; nJ < 10; nJ++ )
                    primaryPairs[ nI ][ nJ ] = true;

            // For example, primaryPairs[2][3] is cleared here but set back to true by the row loop
            // below.
            for( nI = 0; nI < 10; nI++ )
                primaryPairs[ nI ][ 3 ] = false;

            primaryPairs[ 8 ][ 6 ] = false;
            primaryPairs[ 6 ][ 6 ] = false;
            primaryPairs[ 7 ][ 5 ] = false;
            primaryPairs[ 7 ][ 6 ] = false;
            primaryPairs[ 5 ][ 5 ] = false;
            primaryPairs[ 5 ][ 6 ] = false;
            primaryPairs[ 4 ][ 4 ] = false;
            primaryPairs[ 4 ][ 5 ] = false;
            primaryPairs[ 4 ][ 7 ] = false;
            primaryPairs[ 4 ][ 8 ] = false;

            for( nI = 0; nI < 10; nI++ )
            {
                primaryPairs[ nI ][ 2 ] = true;
                primaryPairs[ nI ][ 9 ] = true;
                primaryPairs[ nI ][ 1 ] = true;
                primaryPairs[ 2 ][ nI ] = true;
                primaryPairs[ 9 ][ nI ] = true;
                primaryPairs[ 1 ][ nI ] = true;
            }
            // Placed after the loop, so this one pair stays false although row 9 was just set to
            // true everywhere.
            primaryPairs[ 9 ][ 1 ] = false;

            secondaryStates = new byte[ 13 ][];
            for( nI = 0; nI < 13; nI++ )
                secondaryStates[ nI ] = new byte[ 13 ];

            for( nI = 0; nI < 13; nI++ )
                for( nJ = 0; nJ < 13; nJ++ )
                    secondaryStates[ nI ][ nJ ] = 0;

            secondaryStates[ 6 ][ 2 ] = 1;
            secondaryStates[ 6 ][ 5 ] = 1;
            secondaryStates[ 6 ][ 1 ] = 1;
            secondaryStates[ 2 ][ 6 ] = 1;
            secondaryStates[ 5 ][ 6 ] = 1;
            secondaryStates[ 6 ][ 6 ] = 1;
            secondaryStates[ 1 ][ 6 ] = 1;
            secondaryStates[ 1 ][ 1 ] = 1;
            secondaryStates[ 5 ][ 4 ] = 6;
            secondaryStates[ 4 ][ 5 ] = 5;
            secondaryStates[ 5 ][ 2 ] = 1;
            secondaryStates[ 2 ][ 5 ] = 1;
            secondaryStates[ 5 ][ 5 ] = 1;
            secondaryStates[ 3 ][ 2 ] = 4;
            secondaryStates[ 2 ][ 3 ] = 3;
            secondaryStates[ 2 ][ 2 ] = 1;

            // The bounds stop before 11, so the before-start row 11 gets none of these values and
            // stays all zero. IsSecondaryBreak's backward recursion therefore ends with a break at
            // the list start.
            for( nI = 0; nI < 11; nI++ )
            {
                secondaryStates[ 9 ][ nI ] = 2;
                secondaryStates[ 10 ][ nI ] = 2;
                secondaryStates[ nI ][ 9 ] = 1;
                secondaryStates[ nI ][ 10 ] = 1;
            }
            secondaryStates[ 9 ][ 9 ] = 1;
            secondaryStates[ 9 ][ 10 ] = 1;
            secondaryStates[ 10 ][ 9 ] = 1;
            secondaryStates[ 10 ][ 10 ] = 1;

            // Clearing rows and columns 7 and 8 runs after the block above and overrides it:
            // secondaryStates[7][9], set to 1 there, ends as 0.
            for( nI = 0; nI < 13; nI++ )
            {
                secondaryStates[ 8 ][ nI ] = 0;
                secondaryStates[ 7 ][ nI ] = 0;
                secondaryStates[ nI ][ 7 ] = 0;
                secondaryStates[ nI ][ 8 ] = 0;
            }
            secondaryStates[ 7 ][ 8 ] = 1;

            wordStates = new byte[ 38 ][];
            for( nI = 0; nI < 38; nI++ )
                wordStates[ nI ] = new byte[ 38 ];

            for( nI = 0; nI < 38; nI++ )
                for( nJ = 0; nJ < 38; nJ++ )
                    wordStates[ nI ][ nJ ] = 0;

            wordStates[ 27 ][ 17 ] = 1;
            wordStates[ 26 ][ 17 ] = 1;
            wordStates[ 18 ][ 27 ] = 1;
            wordStates[ 18 ][ 26 ] = 1;
            wordStates[ 23 ][ 27 ] = 1;
            wordStates[ 27 ][ 27 ] = 1;
            wordStates[ 11 ][ 29 ] = 1;
            wordStates[ 12 ][ 29 ] = 1;
            wordStates[ 13 ][ 29 ] = 1;
            wordStates[ 14 ][ 29 ] = 1;
            wordStates[ 15 ][ 29 ] = 1;
            wordStates[ 11 ][ 25 ] = 1;
            wordStates[ 12 ][ 25 ] = 1;
            wordStates[ 13 ][ 25 ] = 1;
            wordStates[ 14 ][ 25 ] = 1;
            wordStates[ 15 ][ 25 ] = 1;
            wordStates[ 24 ][ 11 ] = 1;
            wordStates[ 24 ][ 12 ] = 1;
            wordStates[ 24 ][ 13 ] = 1;
            wordStates[ 24 ][ 14 ] = 1;
            wordStates[ 24 ][ 15 ] = 1;
            wordStates[ 11 ][ 11 ] = 1;
            wordStates[ 11 ][ 12 ] = 1;
            wordStates[ 11 ][ 14 ] = 1;
            wordStates[ 11 ][ 15 ] = 1;
            wordStates[ 12 ][ 12 ] = 1;
            wordStates[ 12 ][ 13 ] = 1;
            wordStates[ 14 ][ 12 ] = 1;
            wordStates[ 14 ][ 13 ] = 1;
            wordStates[ 13 ][ 13 ] = 1;
            wordStates[ 15 ][ 13 ] = 1;
            wordStates[ 18 ][ 25 ] = 1;
            wordStates[ 18 ][ 24 ] = 1;
            wordStates[ 26 ][ 25 ] = 1;
            wordStates[ 26 ][ 24 ] = 1;
            wordStates[ 25 ][ 17 ] = 1;
            wordStates[ 25 ][ 26 ] = 1;
            wordStates[ 24 ][ 17 ] = 1;
            wordStates[ 24 ][ 26 ] = 1;
            wordStates[ 30 ][ 26 ] = 1;
            wordStates[ 23 ][ 26 ] = 1;
            wordStates[ 26 ][ 26 ] = 1;
            wordStates[ 22 ][ 26 ] = 1;
            wordStates[ 24 ][ 28 ] = 1;
            wordStates[ 24 ][ 27 ] = 1;
            wordStates[ 25 ][ 27 ] = 1;
            wordStates[ 28 ][ 25 ] = 1;
            wordStates[ 27 ][ 26 ] = 1;
            wordStates[ 26 ][ 27 ] = 1;
            wordStates[ 27 ][ 29 ] = 1;
            wordStates[ 28 ][ 29 ] = 1;
            wordStates[ 29 ][ 29 ] = 1;
            wordStates[ 26 ][ 29 ] = 1;

            for( nI = 0; nI < 38; nI++ )
            {
                wordStates[ nI ][ 32 ] = 1;
                wordStates[ nI ][ 30 ] = 1;
                wordStates[ nI ][ 20 ] = 1;
                wordStates[ 31 ][ nI ] = 1;
            }

            // Row and column 6 are cleared after the pairs above, but later loops write into them
            // again; wordStates[17][6] ends as 1 from the row-17 loop.
            for( nI = 0; nI < 38; nI++ )
            {
                wordStates[ nI ][ 6 ] = 0;
                wordStates[ 6 ][ nI ] = 0;
            }

            for( nI = 0; nI < 38; nI++ )
            {
                wordStates[ nI ][ 19 ] = 1;
                wordStates[ 19 ][ nI ] = 1;
            }
            wordStates[ 35 ][ 35 ] = 1;
            wordStates[ 18 ][ 20 ] = 1;
            wordStates[ 19 ][ 17 ] = 1;

            for( nI = 0; nI < 38; nI++ )
                wordStates[ 17 ][ nI ] = 1;

            for( nI = 0; nI < 38; nI++ )
                wordStates[ 7 ][ nI ] = 3;

            for( nI = 0; nI < 38; nI++ )
            {
                wordStates[ nI ][ 18 ] = 1;
                wordStates[ nI ][ 21 ] = 1;
                wordStates[ nI ][ 23 ] = 1;
                wordStates[ nI ][ 22 ] = 1;
            }

            for( nI = 0; nI < 7; nI++ )
            {
                wordStates[ nI ][ 5 ] = 1;
                wordStates[ 5 ][ nI ] = 1;
            }

            for( nI = 8; nI < 38; nI++ )
            {
                wordStates[ nI ][ 5 ] = 1;
                wordStates[ 5 ][ nI ] = 1;
            }
            wordStates[ 5 ][ 7 ] = 1;

            for( nI = 0; nI < 38; nI++ )
            {
                wordStates[ nI ][ 10 ] = 1;
                wordStates[ 10 ][ nI ] = 1;
            }

            // Row 3 gets state 4, but the column loops that follow overwrite some of its cells, so
            // wordStates[3][7] ends as 1.
            for( nI = 0; nI < 38; nI++ )
                wordStates[ 3 ][ nI ] = 4;

            for( nI = 0; nI < 38; nI++ )
                wordStates[ 8 ][ nI ] = 0;

            for( nI = 0; nI < 38; nI++ )
            {
                wordStates[ nI ][ 7 ] = 1;
                wordStates[ nI ][ 8 ] = 1;
            }

            for( nI = 0; nI < 38; nI++ )
            {
                wordStates[ nI ][ 16 ] = 1;
                wordStates[ nI ][ 1 ] = 1;
                wordStates[ nI ][ 9 ] = 1;
                wordStates[ nI ][ 2 ] = 1;
            }

            for( nI = 0; nI < 38; nI++ )
            {
                wordStates[ 2 ][ nI ] = 2;
                wordStates[ 1 ][ nI ] = 2;
                wordStates[ 9 ][ nI ] = 2;
            }
            wordStates[ 1 ][ 2 ] = 1;

            for( nI = 0; nI < 38; nI++ )
                wordStates[ 16 ][ nI ] = 2;

            // Runs last. For each index the column-37 write comes before the row-36 write, so
            // wordStates[36][37] is set to 2 and then back to 1 when the index reaches 37; row 36
            // ends all 1.
            for( nI = 0; nI < 38; nI++ )
            {
                wordStates[ nI ][ 37 ] = 2;
                wordStates[ 36 ][ nI ] = 1;
            }
        }
        #endregion

        /// <summary>
        /// Расставляет признаки границ.
        /// </summary>
        public static void MarkOpportunities( CharEntryList entries )
        {
            // Sentence flags are set before word flags. Both passes only add flags and never clear
            // them.
            MarkPrimaryBreaks( entries );
            MarkSecondaryBreaks( entries );
        }

        /// <summary>
        /// The first entry always gets the flag. Each later one is flagged from its own class and
        /// its predecessor's, walking the list in NextIndex order.
        /// </summary>
        protected static void MarkPrimaryBreaks( CharEntryList entries )
        {
            int previous, current;

            previous = current = entries.FirstIndex();

            entries.Items[ previous ].Flags |= TextFlags.SentenceBoundary;

            while( ( current = entries.NextIndex( current ) ) != -1 )
            {
                if( primaryPairs[ ( int )entries.Items[ previous ].Category.SentenceBreakClass ][ ( int )entries.Items[ current ].Category.SentenceBreakClass ] )
                    entries.Items[ current ].Flags |= TextFlags.SentenceBoundary;

                previous = current;
            }
        }

        /// <summary>
        /// Same walk as MarkPrimaryBreaks, but the decision for each pair comes from
        /// IsSecondaryBreak, which may look past the two entries.
        /// </summary>
        protected static void MarkSecondaryBreaks( CharEntryList entries )
        {
            int previous, current;

            previous = current = entries.FirstIndex();

            entries.Items[ previous ].Flags |= TextFlags.WordBoundary;

            while( ( current = entries.NextIndex( current ) ) != -1 )
            {
                if( IsSecondaryBreak( previous, current, entries ) )
                    entries.Items[ current ].Flags |= TextFlags.WordBoundary;

                previous = current;
            }
        }

        /// <summary>
        /// State 0 is a break and state 1 is not. State 2 retries with the entry before previous as
        /// the left side, recursing until another state comes up; at the list start the class is
        /// 11, whose all-zero row gives a break. States 3 and 6 scan forward from next, and states
        /// 4 and 5 scan backward from previous, past entries of class 9 or 10. Each refuses the
        /// break when the first other entry has the class named in its case. Any other value is a
        /// break.
        /// </summary>
        private static bool IsSecondaryBreak( int previous, int next, CharEntryList list )
        {
            switch( GetSecondaryState( previous, next, list ) )
            {
                case 0:
                    return true;
                case 1:
                    return false;
                case 2:
                    return IsSecondaryBreak( list.PreviousIndex( previous ), next, list );
                case 3:
                {
                    int index = next;

                    int state;
                    do
                    {
                        index = list.NextIndex( index );
                        // NextIndex gives -1 at the end. int.MaxValue maps to class 12, which is
                        // neither 9 nor 10, so the scan ends with a break.
                        if( index == -1 )
                            index = int.MaxValue;

                        state = GetSecondaryClass( index, list );
                        if( state == 2 )
                            return false;
                    }
                    while( state == 10 || state == 9 );

                    return true;
                }
                case 4:
                {
                    int index = previous;

                    int prevState;
                    do
                    {
                        index = list.PreviousIndex( index );
                        // A negative index maps to class 11, which also ends the scan with a
                        // break.
                        prevState = GetSecondaryClass( index, list );
                        if( prevState == 2 )
                            return false;
                    }
                    while( prevState == 10 || prevState == 9 );

                    return true;
                }
                case 6:
                {
                    int index = next;

                    int state;
                    do
                    {
                        index = list.NextIndex( index );
                        if( index == -1 )
                            index = int.MaxValue;

                        state = GetSecondaryClass( index, list );
                        if( state == 5 )
                            return false;
                    }
                    while( state == 10 || state == 9 );

                    return true;
                }
                case 5:
                {
                    int index = previous;

                    int prevState;
                    do
                    {
                        index = list.PreviousIndex( index );
                        prevState = GetSecondaryClass( index, list );
                        if( prevState == 5 )
                            return false;
                    }
                    while( prevState == 10 || prevState == 9 );

                    return true;
                }
            }
            return true;
        }

        /// <summary>
        /// Three sentence-break classes replace the word-break class: 3 becomes 9, 9 becomes 7 and
        /// 1 becomes 8; otherwise the word-break class is used. Out-of-range indices give 11 before
        /// the list and 12 after it.
        /// </summary>
        private static int GetSecondaryClass( int index, CharEntryList list )
        {
            if( index < 0 )
                return 11;

            if( index >= list.Items.Length )
                return 12;

            switch( list.Items[ index ].Category.SentenceBreakClass )
            {
                case 3:
                    return 9;
                case 9:
                    return 7;
                case 1:
                    return 8;
            }

            return list.Items[ index ].Category.WordBreakClass;
        }

        private static byte GetSecondaryState( int previous, int next, CharEntryList list )
        {
            return secondaryStates[ GetSecondaryClass( previous, list ) ][ GetSecondaryClass( next, list ) ];
        }

        /// <summary>
        /// For each adjacent pair, the break kind between them is stored on the previous entry,
        /// unless it already carries KeepBreakFlags; the last entry gets no computed flags. With a
        /// tailoring table, an Ignore entry for the current code point rewrites the current entry's
        /// break bits to WordBreak. An Allow entry rewrites the previous entry's bits, replacing
        /// what was just computed for it.
        /// </summary>
        public static void ApplyTailoring( CharEntryList entries, ChainedDictionary<int, BreakMode> tailoring )
        {
            int previous, current;

            previous = current = entries.FirstIndex();

            // The two loops differ only in the tailoring lookup; a null table skips that lookup
            // for every pair.
            if( tailoring != null )
                while( ( current = entries.NextIndex( current ) ) != -1 )
                {
                    if( ( entries.Items[ previous ].Flags & TextFlags.KeepBreakFlags ) == 0 )
                        entries.Items[ previous ].Flags |= GetWordBreakFlags( previous, current, entries );

                    if( tailoring.TryGetValue( entries.Items[ current ].CodePoint, out BreakMode mode ) )
                        switch( mode )
                        {
                            case BreakMode.Ignore:
                                ref TextData.CharEntry currentEntry = ref entries.Items[ current ];
                                currentEntry.Flags &= ~BreakFlagsMask;
                                currentEntry.Flags |= TextFlags.WordBreak;
                                break;
                            case BreakMode.Allow:
                                ref TextData.CharEntry previousEntry = ref entries.Items[ previous ];
                                previousEntry.Flags &= ~BreakFlagsMask;
                                previousEntry.Flags |= TextFlags.WordBreak;
                                break;
                        }

                    previous = current;
                }
            else
                while( ( current = entries.NextIndex( current ) ) != -1 )
                {
                    if( ( entries.Items[ previous ].Flags & TextFlags.KeepBreakFlags ) == 0 )
                        entries.Items[ previous ].Flags |= GetWordBreakFlags( previous, current, entries );

                    previous = current;
                }
        }

        /// <summary>
        /// Looks up the pair state from the two line classes. States 0, 1 and 2 map directly to
        /// LineBreak, WordBreak and MandatoryBreak; states 3 and 4 need context, and any other
        /// value is LineBreak.
        /// </summary>
        private static TextFlags GetWordBreakFlags( int previous, int next, CharEntryList list )
        {
            var state = wordStates[ GetLineClass( previous, list ) ][ GetLineClass( next, list ) ];
            switch( state )
            {
                case 0: return TextFlags.LineBreak;
                case 1: return TextFlags.WordBreak;
                case 2: return TextFlags.MandatoryBreak;

                // State 3 walks back from previous over entries of class 7. It gives WordBreak
                // only when the first other entry has the class paired with next's class: 35 for
                // 35, 18 for 20, and 17 for 17 or any other class. Otherwise the result is
                // LineBreak.
                case 3:
                {
                    switch( GetLineClass( next, list ) )
                    {
                        case 17:
                        {
                            var index = previous;
                            int lineClass;
                            do
                            {
                                // A negative index yields class 36, which ends the walk with
                                // LineBreak.
                                index = list.PreviousIndex( index );
                                lineClass = GetLineClass( index, list );
                                if( lineClass == 17 )
                                    return TextFlags.WordBreak;
                            }
                            while( lineClass == 7 );

                            return TextFlags.LineBreak;
                        }
                        case 35:
                        {
                            var index = previous;
                            int lineClass;
                            do
                            {
                                index = list.PreviousIndex( index );
                                lineClass = GetLineClass( index, list );
                                if( lineClass == 35 )
                                    return TextFlags.WordBreak;
                            }
                            while( lineClass == 7 );

                            return TextFlags.LineBreak;
                        }
                        case 20:
                        {
                            var index = previous;
                            int lineClass;
                            do
                            {
                                index = list.PreviousIndex( index );
                                lineClass = GetLineClass( index, list );
                                if( lineClass == 18 )
                                    return TextFlags.WordBreak;
                            }
                            while( lineClass == 7 );

                            return TextFlags.LineBreak;
                        }
                        default:
                        {
                            var index = previous;
                            int lineClass;
                            do
                            {
                                index = list.PreviousIndex( index );
                                lineClass = GetLineClass( index, list );
                                if( lineClass == 17 )
                                    return TextFlags.WordBreak;
                            }
                            while( lineClass == 7 );

                            return TextFlags.LineBreak;
                        }
                    }
                }

                // State 4 steps back by raw array index over entries of class 3. If the entry
                // before that run has class 1, 2, 7, 8, 9 or 16, the answer comes from row 27 of
                // the table against next's class; otherwise the pair is evaluated again with that
                // entry as the left side. If the run reaches the start, index-1 is -1 (class 36),
                // whose row is all 1, giving WordBreak.
                case 4:
                {
                    var index = previous;

                    while( true )
                    {
                        switch( GetLineClass( index - 1, list ) )
                        {
                            case 1:
                            case 2:
                            case 7:
                            case 8:
                            case 9:
                            case 16:
                                switch( wordStates[ 27 ][ GetLineClass( next, list ) ] )
                                {
                                    case 0:
                                        return TextFlags.LineBreak;
                                    case 1:
                                        return TextFlags.WordBreak;
                                    case 2:
                                        return TextFlags.MandatoryBreak;
                                    default:
                                        return TextFlags.LineBreak;
                                }
                            case 3:
                                --index;
                                continue;
                        }

                        return GetWordBreakFlags( index - 1, next, list );
                    }
                }
                default:
                    return TextFlags.LineBreak;
            }
        }

        /// <summary>
        /// Negative indices give 36 and indices past the array give 37, the rows and columns the
        /// table reserves for the two list edges.
        /// </summary>
        private static int GetLineClass( int index, CharEntryList list )
        {
            if( index < 0 )
                return 36;

            if( index >= list.Items.Length )
                return 37;

            return list.Items[ index ].Category.LineBreakClass;
        }

        /// <summary>
        /// Вычисляет уровни направления письма для каждого символа.
        /// </summary>
        public static void BuildBreaks( TextData text, int baseLevel )
        {
            // Replaces text.Values with a new collection seeded with baseLevel for the first run.
            // Each later level change adds one value and sets the low Growth bit on the entry
            // where it starts, so the first entry gets that bit here.
            var levels = text.Values = new SlotCollection<int>();

            levels.Add( baseLevel );

            ref TextData.CharEntry firstEntry = ref text.Entries.Items[ text.Entries.FirstIndex() ];
            firstEntry.Growth |= 1;

            // currentLevel passes through the explicit and weak passes unchanged; the implicit
            // pass starts it from the first entry's value, and SetLevel keeps it current. The
            // passes run in this order because each reads the types that the previous one left in
            // Level.
            int currentLevel = 0;
            ResolveExplicitLevels( text, baseLevel, levels, ref currentLevel );

            ResolveWeakTypes( text, baseLevel, levels, ref currentLevel );

            ResolveImplicitLevels( text, baseLevel, levels, ref currentLevel );
        }

        /// <summary>
        /// RLE and RLO raise the level to the next odd value, LRE and LRO to the next even one:
        /// from 0, RLE gives 1 and LRE gives 2; from 1, RLE gives 3 and LRE gives 2. The old level
        /// and override state are pushed, and PDF pops them. A raise above MaxEmbeddingDepth
        /// restores the old level and pushes nothing, and a PDF with empty stacks is ignored.
        /// </summary>
        private static void ResolveExplicitLevels( TextData text, int baseLevel, SlotCollection<int> levels, ref int currentLevel )
        {
            var levelStack = new Stack<int>();
            var stateStack = new Stack<ShiftState>();

            int level = baseLevel;
            ShiftState state = ShiftState.Normal;
            int previousLevel;

            int index = text.Entries.FirstIndex();
            while( index != -1 )
            {
                switch( text.Entries.Items[ index ].BreakClass )
                {
                    case BidiLRE:
                    case BidiLRO:
                    case BidiRLE:
                    case BidiRLO:
                    case BidiPDF:
                    case BidiBN:
                        previousLevel = level;
                        switch( text.Entries.Items[ index ].BreakClass )
                        {
                            case BidiRLE:
                                level = ( level % 2 == 0 ) ? level + 1 : level + 2;
                                if( level <= MaxEmbeddingDepth )
                                {
                                    levelStack.Push( previousLevel );
                                    stateStack.Push( state );
                                    state = ShiftState.Normal;
                                }
                                else
                                    level = previousLevel;
                                break;

                            case BidiLRE:
                                level = ( level % 2 == 0 ) ? level + 2 : level + 1;
                                if( level <= MaxEmbeddingDepth )
                                {
                                    levelStack.Push( previousLevel );
                                    stateStack.Push( state );
                                    state = ShiftState.Normal;
                                }
                                else
                                    level = previousLevel;
                                break;

                            case BidiRLO:
                                level = ( level % 2 == 0 ) ? level + 1 : level + 2;
                                if( level <= MaxEmbeddingDepth )
                                {
                                    levelStack.Push( previousLevel );
                                    stateStack.Push( state );
                                    state = ShiftState.Reset2;
                                }
                                else
                                    level = previousLevel;
                                break;

                            case BidiLRO:
                                level = ( level % 2 == 0 ) ? level + 2 : level + 1;
                                if( level <= MaxEmbeddingDepth )
                                {
                                    levelStack.Push( previousLevel );
                                    stateStack.Push( state );
                                    state = ShiftState.Skip;
                                }
                                else
                                    level = previousLevel;
                                break;

                            case BidiPDF:
                                if( levelStack.Count > 0 && stateStack.Count > 0 )
                                {
                                    level = levelStack.Pop();
                                    state = stateStack.Pop();
                                }
                                break;
                        }

                        // Formatting codes, BN included, are marked deleted unless already
                        // skipped, and the walk advances with StepForward rather than NextIndex.
                        if( !text.Entries.Items[ index ].IsSkipped )
                            text.Entries.Items[ index ].IsDeleted = true;

                        index = text.Entries.StepForward( index );
                        break;

                    // Остальное
                    default:
                        // Each other character stores its class, or the override's forced class,
                        // in Level for the weak pass.
                        switch( state )
                        {
                            case ShiftState.Skip:
                                text.Entries.Items[ index ].Level = BidiL;
                                break;
                            case ShiftState.Reset2:
                                text.Entries.Items[ index ].Level = BidiR;
                                break;
                            default:
                                text.Entries.Items[ index ].Level = text.Entries.Items[ index ].BreakClass;
                                break;
                        }

                        index = text.Entries.NextIndex( index );
                        break;
                }
            }
        }

        /// <summary>
        /// Rewrites the weak types left in Level, tracking the last strong type and the last type
        /// seen within a run of equal cursor Values.
        /// </summary>
        private static void ResolveWeakTypes( TextData text, int baseLevel, SlotCollection<int> levels, ref int currentLevel )
        {
            var lastStrong = ( baseLevel % 2 == 0 ) ? BidiL : BidiR;
            var lastType = lastStrong;
            var runLevel = baseLevel;

            var cursor = new TextNavigator( text.CreateStartCursor() );
            TextCursor none = null;
            const int limit = 65535;

            var repeat = false;
            while( repeat || cursor.MoveNext( none, limit ) )
            {
                repeat = false;

                // At a change of run, the last strong type restarts from the parity of the higher
                // of the two levels: going from a run at 0 into one at 1, the maximum 1 is odd, so
                // BidiR.
                if( cursor.Value != runLevel )
                {
                    lastStrong = ( Math.Max( cursor.Value, runLevel ) % 2 == 0 ) ? BidiL : BidiR;
                    lastType = lastStrong;
                    runLevel = cursor.Value;
                }

                if( cursor.Entry.IsPlain )
                {
                    var type = cursor.Level;

                    switch( type )
                    {
                        case BidiL:
                        case BidiR:
                            lastStrong = type;
                            lastType = type;
                            break;

                        // Stored as BidiR, but lastStrong keeps BidiAL so that following numbers
                        // can become BidiAN.
                        case BidiAL:
                            lastStrong = type;
                            cursor.Level = BidiR;
                            lastType = type;
                            break;

                        // Takes the previous type, and repeat processes the same entry again
                        // without moving, so it then updates the state as that type. After BidiAL
                        // it becomes BidiAL and is then stored as BidiR.
                        case BidiNSM:
                            cursor.Level = lastType;
                            repeat = true;
                            break;

                        // After BidiAL a number becomes BidiAN, after BidiL it is stored as BidiL,
                        // and otherwise it stays BidiEN.
                        case BidiEN:
                            lastType = type;
                            if( lastStrong == BidiAL )
                                cursor.Level = lastType = BidiAN;
                            else
                            if( lastStrong == BidiL )
                                cursor.Level = BidiL;
                            break;

                        case BidiAN:
                            lastType = type;
                            break;

                        // A single separator between two numbers of the same type in the same run
                        // takes that type. EN ES EN and EN CS EN give EN (or BidiL after a strong
                        // L), and AN CS AN gives AN; every other separator becomes BidiON.
                        // lastType becomes the separator's own class, so two separators in a row
                        // never join numbers.
                        case BidiES:
                        case BidiCS:
                            var separate = true;
                            if( ( type == BidiES ) && ( lastType == BidiEN ) || ( type == BidiCS ) && ( ( lastType == BidiAN ) || ( lastType == BidiEN ) ) )
                            {
                                var ahead = new TextNavigator( cursor.Clone() );
                                if( ahead.MoveNext( none, limit ) && ( ahead.Value == cursor.Value ) )
                                {
                                    var nextType = ahead.Level;
                                    if( ( nextType == BidiEN ) && ( lastStrong == BidiAL ) )
                                        nextType = BidiAN;

                                    if( lastType == nextType )
                                    {
                                        cursor.Level = lastType;
                                        separate = false;
                                        if( cursor.Level == BidiEN )
                                            if( lastStrong == BidiL )
                                                cursor.Level = BidiL;
                                    }
                                }
                            }

                            if( separate )
                                cursor.Level = BidiON;

                            lastType = type;
                            break;

                        // Finds the last terminator of the run of consecutive BidiET in the same
                        // run, or else the text end. The run is neutral (BidiON) unless a BidiEN
                        // came just before it, or a BidiEN follows and the last strong type is not
                        // BidiAL. Otherwise every terminator becomes BidiL after a strong L and
                        // BidiEN elsewhere, so "$5" after R gives EN. The cursor then jumps to the
                        // run's end.
                        case BidiET:
                            var scan = new TextNavigator( cursor.Clone() );
                            bool found;
                            do
                            {
                                found = scan.MoveNext( none, limit );
                            }
                            while( found && ( scan.Value == cursor.Value ) && ( scan.Level == BidiET ) );

                            TextCursor runEnd;
                            if( found )
                            {
                                // scan stopped on the first entry past the run, so stepping back
                                // once makes runEnd the last terminator.
                                scan.MovePrevious( text.CreateStartCursor(), limit );
                                runEnd = scan.Clone();
                            }
                            else
                                runEnd = text.CreateEndCursor();

                            var neutral = ( lastType != BidiEN ) && ( ( found == false ) || ( scan.Level != BidiEN ) || ( lastStrong == BidiAL ) );
                            if( neutral )
                                lastType = BidiON;
                            else
                                lastType = BidiET;

                            scan = new TextNavigator( cursor.Clone() );
                            do
                            {
                                if( neutral )
                                    scan.Level = BidiON;
                                else
                                if( lastStrong == BidiL )
                                    scan.Level = BidiL;
                                else
                                    scan.Level = BidiEN;
                            }
                            while( scan.MoveNext( runEnd, limit ) );

                            cursor.CopyFrom( runEnd );
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Turns the resolved types into levels through SetLevel, in order. With parity as the run
        /// level's lowest bit, BidiL adds parity, BidiR adds 1-parity, and numbers add one more
        /// than BidiR. At level 0, L, R and EN give 0, 1 and 2; at level 1 they give 2, 1 and 2.
        /// </summary>
        private static void ResolveImplicitLevels( TextData text, int baseLevel, SlotCollection<int> levels, ref int currentLevel )
        {
            var lastType = ( baseLevel % 2 == 0 ) ? BidiL : BidiR;
            var runLevel = baseLevel;

            var cursor = new TextNavigator( text.CreateStartCursor() );
            TextCursor none = null;
            const int limit = 65535;

            cursor.MoveNext( none, limit );
            var parity = cursor.Value % 2;
            currentLevel = cursor.Value;

            do
            {
                if( cursor.Value != runLevel )
                {
                    lastType = ( Math.Max( cursor.Value, runLevel ) % 2 == 0 ) ? BidiL : BidiR;
                    runLevel = cursor.Value;
                    parity = cursor.Value % 2;
                }

                // Entries that are not plain take the last type seen, so they join the surrounding
                // direction.
                var type = cursor.Entry.IsPlain ? cursor.Level : lastType;

                switch( type )
                {
                    case BidiL:
                        SetLevel( cursor.Value + parity, text, cursor.Index, levels, ref currentLevel );
                        lastType = BidiL;
                        break;

                    case BidiR:
                        SetLevel( cursor.Value + ( ( parity + 1 ) % 2 ), text, cursor.Index, levels, ref currentLevel );
                        lastType = BidiR;
                        break;

                    case BidiEN:
                    case BidiAN:
                        SetLevel( cursor.Value + ( ( parity + 1 ) % 2 ) + 1, text, cursor.Index, levels, ref currentLevel );
                        lastType = BidiR;
                        break;

                    // Collects the run of neutrals at the same level. Whitespace directly before a
                    // BidiB or BidiS inside the run is given the run level. Each remaining neutral
                    // takes the type on both sides when they agree, and the embedding direction
                    // otherwise: at level 0, R ON R gives R (level 1) and L ON R gives L (level
                    // 0).
                    case BidiB:
                    case BidiS:
                    case BidiWS:
                    case BidiON:
                        TextCursor isolateStart = ( type == BidiWS ) ? cursor.Clone() : null, isolateEnd = null;
                        var scan = new TextNavigator( cursor.Clone() );
                        bool found;

                        while( ( found = scan.MoveNext( none, limit ) ) && ( scan.Value == cursor.Value ) && ( ( scan.Level == BidiB ) || ( scan.Level == BidiS ) || ( scan.Level == BidiWS ) || ( scan.Level == BidiON ) ) )
                            switch( scan.Level )
                            {
                                case BidiB:
                                case BidiS:
                                    if( isolateStart != null )
                                    {
                                        var filler = new TextNavigator( isolateStart );
                                        isolateEnd = scan.Clone();
                                        do
                                        {
                                            filler.Value = runLevel;
                                        }
                                        while( filler.MoveNext( isolateEnd, limit ) );

                                        isolateStart = null;
                                    }
                                    break;

                                case BidiON:
                                    isolateStart = null;
                                    break;

                                case BidiWS:
                                    if( isolateStart == null )
                                        isolateStart = scan.Clone();
                                    break;
                            }

                        TextCursor runEnd;
                        int nextType;
                        if( found )
                        {
                            scan.MovePrevious( text.CreateStartCursor(), limit );
                            runEnd = scan.Clone();
                            scan.MoveNext( text.CreateStartCursor(), limit );

                            // The following entry sets nextType: its own L or R when it is in the
                            // same run, and otherwise the parity of the higher of the two levels.
                            // At the text end, the base direction is used.
                            if( scan.Value == cursor.Value )
                                nextType = ( scan.Level == BidiL ) ? BidiL : BidiR;
                            else
                                nextType = ( Math.Max( scan.Value, cursor.Value ) % 2 == 0 ) ? BidiL : BidiR;
                        }
                        else
                        {
                            runEnd = text.CreateEndCursor();
                            nextType = ( baseLevel % 2 == 0 ) ? BidiL : BidiR;
                        }

                        var trailing = false;
                        var resumeLevel = cursor.Value;

                        // If the neutral run ends in whitespace and further whitespace beyond it
                        // leads to a BidiB or BidiS, that stretch gets Value -1 up to the
                        // separator. The run end then moves to the separator, and the main loop
                        // resumes there with runLevel set to the level seen before the last
                        // change.
                        if( found && ( isolateStart != null ) )
                        {
                            var scanLevel = scan.Value;
                            do
                            {
                                if( scan.Value != scanLevel )
                                {
                                    resumeLevel = scanLevel;
                                    scanLevel = scan.Value;
                                }

                                switch( scan.Level )
                                {
                                    case BidiB:
                                    case BidiS:
                                        var resetter = new TextNavigator( isolateStart );
                                        isolateEnd = scan.Clone();
                                        do
                                        {
                                            resetter.Value = -1;
                                        }
                                        while( resetter.MoveNext( isolateEnd, limit ) );

                                        isolateStart = null;
                                        trailing = true;
                                        runEnd = isolateEnd.Clone();
                                        break;

                                    case BidiWS:
                                        break;

                                    default:
                                        isolateStart = null;
                                        break;
                                }

                                if( isolateStart == null )
                                    break;
                            }
                            while( scan.MoveNext( none, limit ) && ( ( scan.Level == BidiB ) || ( scan.Level == BidiS ) || ( scan.Level == BidiWS ) ) );
                        }

                        do
                        {
                            // A -1 value marks trailing whitespace, which gets baseLevel directly.
                            if( cursor.Value != -1 )
                            {
                                if( nextType == lastType )
                                    cursor.Level = nextType;
                                else
                                    cursor.Level = ( parity == 0 ) ? BidiL : BidiR;

                                if( cursor.Level == BidiL )
                                    SetLevel( cursor.Value + parity, text, cursor.Index, levels, ref currentLevel );
                                else
                                    SetLevel( cursor.Value + ( ( parity + 1 ) % 2 ), text, cursor.Index, levels, ref currentLevel );
                            }
                            else
                                SetLevel( baseLevel, text, cursor.Index, levels, ref currentLevel );

                            cursor.Level = BidiL;
                        }
                        while( cursor.MoveNext( runEnd, limit ) );

                        if( trailing )
                        {
                            cursor = new TextNavigator( isolateEnd );
                            runLevel = resumeLevel;
                        }
                        else
                            cursor = new TextNavigator( runEnd );
                        break;
                }

                if( cursor.Index != -1 )
                    cursor.Level = BidiL;
            }
            while( cursor.MoveNext( none, limit ) );
        }

        /// <summary>
        /// On odd levels, a nonzero NumericValue from CharInfo is subtracted from the code point to
        /// get its mirrored form, and the glyph for the new code point is looked up in the entry's
        /// font encoding. A level different from currentLevel then starts a new run: at slot 0 it
        /// overwrites the seeded first value, and elsewhere it adds a value and sets the entry's
        /// low Growth bit. An unchanged level keeps only that low bit. With currentLevel 0, levels
        /// 0, 0, 1, 1, 0 give Values [0, 1, 0].
        /// </summary>
        private static void SetLevel( int level, TextData text, int index, SlotCollection<int> levels, ref int currentLevel )
        {
            /* Mirror brackets. */
            if( ( level % 2 ) != 0 )
            {
                var mirror = CharInfo.GetEntry( text.Entries.Items[ index ].CodePoint ).NumericValue;
                if( mirror != 0 )
                {
                    text.Entries.Items[ index ].CodePoint -= mirror;
                    GlyphMetrics font = text.Entries.Items[ index ].Font;
                    var glyph = font.font.Encoding.GlyphIndexByCode( text.Entries.Items[ index ].CodePoint );
                    if( glyph > 0 )
                        font.glyphIndex = glyph;
                }
            }

            if( level != currentLevel )
            {
                if( index == 0 )
                    text.Values.Items[ 0 ] = level;
                else
                {
                    levels.Add( level );

                    ref TextData.CharEntry changedEntry = ref text.Entries.Items[ index ];
                    changedEntry.Growth |= 1;
                }

                currentLevel = level;
            }
            else
            {
                ref TextData.CharEntry sameEntry = ref text.Entries.Items[ index ];
                sameEntry.Growth &= 1;
            }
        }

        /// <summary>
        /// Grapheme-break classes 3 and 4 are always flagged, and class 1 only when includeOptional
        /// is set. Flags are only added, never cleared.
        /// </summary>
        public static void FlagSpecialCharacters( TextData text, bool includeOptional )
        {
            for( var index = text.Entries.FirstIndex(); index != -1; index = text.Entries.NextIndex( index ) )
                switch( text.Entries.Items[ index ].Category.GraphemeBreakClass )
                {
                    case 3:
                    case 4:
                        text.Entries.Items[ index ].Flags |= TextFlags.SpecialCharacter;
                        break;
                    case 1:
                        if( includeOptional )
                            text.Entries.Items[ index ].Flags |= TextFlags.SpecialCharacter;
                        break;
                }
        }

        /// <summary>
        /// Передвинуться на следующий символ. Возвращает false, если позиция уже была последней.
        /// </summary>
        private static bool MoveNext( ref int position, int end, IIndexedList list )
        {
            // Stops without moving when position already equals end, so the caller still processes
            // the end entry itself before its loop stops.
            if( position == end )
                return false;

            position = list.StepForward( position );

            return true;
        }

        /// <summary>
        /// Widens the span to whole words, then wraps each word in '.' markers after removing soft
        /// hyphens and recording their positions. When a word had none and is at least StartIndex +
        /// EndIndex long, range.Kind patterns are applied with those two values as the minimum
        /// lengths. Each position p then puts HyphenBreak on the word's p-th entry, which is the
        /// last character before the break.
        /// </summary>
        public static void Hyphenate( TextSpan span, CharSpan range, HyphenationWork work, OutputContext context, TextStyle style )
        {
            var list = span.Start.Owner.Entries;
            // Starting one entry after the span start means that a span beginning on a word's last
            // entry begins with the next word, while one beginning mid-word steps back to that
            // word's first entry.
            int position = list.StepForward( span.Start.Index );
            while( ( list.Items[ position ].Flags & TextFlags.WordBoundary ) == 0 )
                position = list.StepBackward( position );

            // An end of -1 is kept, so the walk runs to the list's end; otherwise the end moves to
            // the last entry of the word that contains it.
            int end = span.End.Index;
            if( end != -1 )
            {
                do
                    end = list.StepForward( end );
                while( end != -1 && ( list.Items[ end ].Flags & TextFlags.WordBoundary ) == 0 );
                end = list.StepBackward( end );
            }

            // Entries that are not word boundaries are skipped one at a time, and reaching end
            // this way returns.
            while( position != end )
                // Обработка одного слова
                if( ( list.Items[ position ].Flags & TextFlags.WordBoundary ) != 0 )
                {
                    work.Reset();

                    var wordStart = position;
                    int count = 0;
                    do // Собираем текст слова и мягкие переносы
                    {
                        // A soft hyphen (173) records its offset as a break position instead of
                        // adding a letter. count still advances, so positions are entry offsets
                        // from the word start: for "ab", a soft hyphen, then "cd", the offset is 2
                        // and the flag lands on 'b'.
                        if( list.Items[ position ].CodePoint == 173 )
                            work.HyphenPositions.Add( count );
                        else
                            work.Word.Append( ( char )( list.Items[ position ].CodePoint ) );
                        count++;
                    }
                    while( MoveNext( ref position, end, list ) && ( ( list.Items[ position ].Flags & TextFlags.WordBoundary ) == 0 ) );

                    work.Word.Append( "." );

                    // Word.Length includes both markers, so "abcd" counts as 6 against StartIndex
                    // + EndIndex.
                    if( work.HyphenPositions.Count == 0 && range.EndIndex + range.StartIndex <= work.Word.Length )
                        Hyphenator.ApplyPatterns( work, range.Kind, range.StartIndex, range.EndIndex );

                    // Positions are taken in list order, and count only moves forward, so the walk
                    // from wordStart is cumulative and needs ascending positions.
                    count = 0;

                    foreach( var hyphen in work.HyphenPositions )
                    {
                        for( ; count < hyphen - 1; count++ )
                            wordStart = list.StepForward( wordStart );

                        ref TextData.CharEntry entry = ref list.Items[ wordStart ];
                        entry.Flags &= ~BreakFlagsMask;
                        entry.Flags |= TextFlags.HyphenBreak;
                    }
                }
                else
                if( !MoveNext( ref position, end, list ) )
                    return;
        }
    }
}
