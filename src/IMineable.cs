/*
 * Contract for objects with an adjustable strength and a MineTool.MineType.
 */
using ToolEngine;

public interface IMineable
{
    float Strength { get; set; }
    MineTool.MineType MineType { get; }
}
