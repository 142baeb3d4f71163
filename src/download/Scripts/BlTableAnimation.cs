using UnityEngine;

// BlTable 에 새 셀이 들어올 때의 애니메이션 (테이블과 같은 GameObject 에 붙는 컴포넌트)
public interface BlTableAnimation
{
    /// <summary>
    /// Write-only; the target cannot be read back through this interface.
    /// </summary>
    Vector2 EndPosition { set; }

    // true 면 애니메이션이 끝남
    bool UpdateAnimation();
    void StartAnimation(BlTableCell cell, Vector2 endPosition);
    void EndAnimation();
}
