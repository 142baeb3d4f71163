/*
 * Declares Init, which takes a version number and returns an IEnumerator.
 */
using System.Collections;

public interface DataTableBaseInterface
{
  IEnumerator Init(int version);
}
