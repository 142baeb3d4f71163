/*
 * Adds string extension methods: a splitter that breaks text at separator characters while keeping
 * wrapped spans together, its overloads, and small helpers for counting, removing and converting
 * characters. Every split overload funnels through SplitToStringList into SplitToStringList2. The
 * overloads differ only in how the wrapper characters are given and whether wrapping is on. The
 * char-array Count sums the single-character Count, and both removers start from ToCharList. No
 * method changes the string it is called on.
 */
using System.Collections.Generic;
using System.Linq;

public static class BlStringExtension
{
				/// <summary>
				/// Walks the string once, collecting characters into charList until a separator
				/// outside a wrapper ends the piece. A wrapper is recognised only when it is the
				/// first character of a piece, and separators are ignored until a matching end
				/// character is seen. Characters after the end stay in the same piece until the
				/// next separator. For example, "(a,b),c" with ( ) and ',' gives "(a,b)" and "c".
				/// Both wrapper arrays are converted to lists up front even when wrapperExists is
				/// false.
				/// </summary>
				public static List<string> SplitToStringList2(this string thisString,
						                                        bool wrapperExists,
						                                        char[] wrapperBeginArray,
						                                        char[] wrapperEndArray,
						                                        bool removeWrapperInSubString,
						                                        params char[] seperatorArray)
				{
								List<string> stringList = new List<string>();
								List<char> charList = new List<char>();
								
								List<char> wrapperBeginList = wrapperBeginArray.ToList();
								List<char> wrapperEndList = wrapperEndArray.ToList();
								
								bool bIsSubStringStarted = false;
								bool bFindSeperation = false;
								bool bIsInsideWrapper = false;
								int wrapperBeginIndex = -1;
								
								for(int i = 0; i < thisString.Length; i++)
								{
												// A new piece starts here, either at the beginning
												// or just after a separator, so this is the only
												// point where a wrapper can open.
												if(!bIsSubStringStarted)
												{
																bIsSubStringStarted = true;
																bIsInsideWrapper = false;
																
																if(wrapperExists && wrapperBeginList.Contains(thisString[i]))
																{
																				bIsInsideWrapper = true;
																				wrapperBeginIndex = i;
																}
												}
												
												bFindSeperation = false;
												
												if(!bIsInsideWrapper)
												{
																for(int j = seperatorArray.Length, m = 0; m < j; m++)
																{
																				if(seperatorArray[m] == thisString[i])
																				{
																								bFindSeperation = true;
																								break;
																				}
																}
												}
												
												// Skipping the opening index lets one character both
												// open and close a wrapper, such as a quote mark,
												// without the opener closing it at once. The end
												// check comes after the separator check, so a
												// closing character is never itself taken as a
												// separator.
												if(bIsInsideWrapper && wrapperBeginIndex != i)
												{
																if(wrapperEndList.Contains(thisString[i]))
																{
																				bIsInsideWrapper = false;
																}
												}
												
												// Separators outside a wrapper are dropped;
												// everything else, including the wrapper characters
												// themselves, stays in the piece.
												if(!bFindSeperation || bIsInsideWrapper)
												{
																charList.Add(thisString[i]);
												}
												
												// Two adjacent separators, or a leading one, produce
												// an empty piece: ",a" gives "" and "a".
												if(bFindSeperation && !bIsInsideWrapper)
												{
																stringList.Add(new string(charList.ToArray()));
																charList.Clear();
																bIsSubStringStarted = false;
												}
								}
								
								// A trailing separator adds no empty last piece, since charList is
								// empty here, and an empty input returns an empty list. An
								// unclosed wrapper makes the rest of the string one piece.
								if(charList.Count > 0)
								{
												stringList.Add(new string(charList.ToArray()));
								}
								
								// Strips at most one character from each end, and each end
								// independently: "(a,b)" becomes "a,b", while "(a,b)x" only loses
								// the leading "(". The pieces are not split again afterwards.
								if(wrapperExists && removeWrapperInSubString)
								{
												for(int i = 0;  i < stringList.Count; i++)
												{
																string subString = stringList[i];
																bool bIsReplacedSubString = false;
																
																if(subString.Length > 0 && wrapperBeginList.Contains(subString[0]))
																{
																				subString = subString.Remove(0, 1);				
																				bIsReplacedSubString = true;
																}

																if(subString.Length > 0 && wrapperEndList.Contains(subString[subString.Length - 1]))
																{
																				subString = subString.Remove(subString.Length - 1, 1);
																				bIsReplacedSubString = true;
																}

																if(bIsReplacedSubString)
																{
																				stringList[i] = subString;
																}
												}
								}

								return stringList;
				}
				
				public static List<string> SplitToStringList(this string thisString,
						                                         bool wrapperExists,
						                                         char[] wrapperBeginArray,
						                                         char[] wrapperEndArray,
						                                         bool removeWrapperInSubString,
						                                         params char[] seperatorArray)
				{
								// Forwards unchanged, so both names give the same result.
								return thisString.SplitToStringList2(
												wrapperExists,
												wrapperBeginArray,
												wrapperEndArray,
												removeWrapperInSubString,
												seperatorArray);
				}

				/// <summary>
				/// Wraps the single begin and end characters into one-element arrays for the list
				/// splitter.
				/// </summary>
				public static string[] SplitToStringArray(this string thisString, bool wrapperExists, char wrapperBegin, char wrapperEnd, bool removeWrapperInSubString, params char[] seperatorArray)
				{
								List<char> wrapperBeginList = new List<char>();
								List<char> wrapperEndList = new List<char>();
								
								wrapperBeginList.Add(wrapperBegin);
								wrapperEndList.Add(wrapperEnd);
								
								List<string> stringList = thisString.SplitToStringList(
												wrapperExists,
												wrapperBeginList.ToArray(),
												wrapperEndList.ToArray(),
												removeWrapperInSubString,
												seperatorArray);
												
								return stringList.ToArray();
				}
				
				public static string[] SplitToStringArray(this string thisString, 
						                                      bool wrapperExists, 
						                                      char[] wrapperBeginArray, 
						                                      char[] wrapperEndArray, 
						                                      bool removeWrapperInSubString, 
						                                      params char[] seperatorArray)
				{
								List<string> stringList = thisString.SplitToStringList(
												wrapperExists,
												wrapperBeginArray,
												wrapperEndArray,
												removeWrapperInSubString,
												seperatorArray);
												
								return stringList.ToArray();
				}
				
				/// <summary>
				/// Wrapping is always enabled here; only the wrapper sets and removal flag vary.
				/// </summary>
				public static string[] SplitToStringArray(this string thisString, 
						                                      char[] wrapperBeginArray,
						                                      char[] wrapperEndArray,
						                                      bool removeWrapperInSubString,
						                                      params char[] seperatorArray)
				{
								List<string> stringList = thisString.SplitToStringList(
												true,
												wrapperBeginArray,
												wrapperEndArray,
												removeWrapperInSubString,
												seperatorArray);
												
								return stringList.ToArray();
				}
				
				public static string[] SplitToStringArray(this string thisString, params char[] seperatorArray)
				{
								// With wrapperExists false the 'a' wrapper characters are never
								// checked, so this splits on separators only and treats an 'a' in
								// the text like any other character.
								return thisString.SplitToStringArray(false, 'a', 'a', false, seperatorArray);
				}
				
				public static string[] SplitToStringArray(this string thisString, char wrapper, bool removeWrapperInSubString, params char[] seperatorArray)
				{
								// One character serves as both begin and end, as with quote marks.
								// The text "x,y",z (quotes included) split on ',' with removal
								// gives x,y and z.
								return thisString.SplitToStringArray(true, wrapper, wrapper, removeWrapperInSubString, seperatorArray);
				}
				
				/// <summary>
				/// Sums the single-character counts, so a character listed twice is counted twice:
				/// "aab" with 'a','a' gives 4.
				/// </summary>
				public static int Count(this string thisString, params char[] dataArray)
				{
								int totalCount = 0;
								
								for(int i = dataArray.Length, j = 0; j < i; j++)
								{
												totalCount += thisString.Count(dataArray[j]);
								}
								
								return totalCount;
				}
				
				public static int Count(this string thisString, char data)
				{
								int totalCount = 0;
								
								for(int i = 0; i < thisString.Length; i++)
								{
												if(thisString[i] == data)
												{
																++totalCount;
												}
								}
								
								return totalCount;
				}
				
				/// <summary>
				/// Strings are immutable, so the concatenation reaches the caller only through the
				/// return value; a null argument appends nothing.
				/// </summary>
				public static string Append(this string thisString, string stringToAppend)
				{
								thisString += stringToAppend;
								return thisString;
				}
				
				/// <summary>
				/// Strips only trailing carriage returns, however many there are: "ab\r\r" becomes
				/// "ab", but "ab\r\n" is returned unchanged because its last character is '\n'.
				/// </summary>
				public static string RemoveLastLineFeed(this string thisString)
				{
								while(thisString.Length > 0)
								{
												if(thisString[thisString.Length - 1] == '\r')
												{
																thisString = thisString.Remove(thisString.Length - 1, 1);
												}
												else
												{
																break;
												}
								}
								
								return thisString;
				}
				
				/// <summary>
				/// A null or empty input returns string.Empty rather than null.
				/// </summary>
				public static string Reverse(this string thisString)
				{
								if(string.IsNullOrEmpty(thisString))
								{
												return string.Empty;
								}
								
								char[] charArray = thisString.ToCharArray();
								System.Array.Reverse(charArray); 
								return new string(charArray);
				}
				
				public static string RemoveCharacter(this string thisString, char characterToRemove)
				{
								List<char> charList = thisString.ToCharList();
								
								// After RemoveAt the index steps back, so the character that slid
								// into position i is checked too; "aab" minus 'a' gives "b".
								for(int i = 0; i < charList.Count; i++)
								{
												if(charList[i] == characterToRemove)
												{
																charList.RemoveAt(i);
																--i;
												}
								}
								
								return new string(charList.ToArray());
				}
				
				public static string Remove(this string thisString, char[] charactersToRemove)
				{
								List<char> charList = thisString.ToCharList();
								
								for(int i = 0; i < charList.Count; i++)
								{
												// The break stops comparing further removal
												// characters once one matched, since the character
												// at i is already gone.
												for(int j = charactersToRemove.Length, m = 0; m < j; m++)
												{
																if(charList[i] == charactersToRemove[m])
																{
																				charList.RemoveAt(i);
																				--i;
																				break;
																}
												}
								}
								
								return new string(charList.ToArray());
				}

				public static List<char> ToCharList(this string thisString)
				{
								return thisString.ToCharArray().ToList();
				}
				
				/// <summary>
				/// Unparseable or null input yields 0, since TryParse sets its out value to 0 on
				/// failure.
				/// </summary>
				public static int ToInt32(this string thisString)
				{
								int integer = 0;
								int.TryParse(thisString, out integer);
								return integer;
				}

				public static float ToFloat(this string thisString)
				{
								return System.Convert.ToSingle(thisString);
				}

				public static double ToDouble(this string thisString)
				{
								return System.Convert.ToDouble(thisString);
				}
				
				/// <summary>
				/// Encodes with Encoding.Default, converts those bytes to UTF-16 and decodes them
				/// again. The result is the text as it reads after a round trip through the default
				/// encoding.
				/// </summary>
				public static string AsciiToUnicode(this string thisString)
				{
								System.Text.Encoding supportedEncoding = System.Text.Encoding.Default;
								System.Text.Encoding unicodeEncoding = System.Text.Encoding.Unicode;
								byte[] unicodeBytes = System.Text.Encoding.Convert(supportedEncoding, unicodeEncoding, supportedEncoding.GetBytes(thisString));
								return System.Text.Encoding.Unicode.GetString(unicodeBytes);
				}
				
				public static void Log(this string thisString)
				{
				}
}
