/*
 * Models a cube as six 3×3 faces of ints. Start seeds each cell with its own face index and then
 * moves all three columns upward, which turns the whole cube about one axis. Each move first saves
 * one face's strip in temporaries, so the chain of copies doesn't lose it.
 */
using UnityEngine;

public class ArrumadorDeCubo : MonoBehaviour
{

    public ArrumadorDeCubo() { }
    /// <summary>
    /// Indexed [face, row, column], with face 0–5 and row and column 0–2.
    /// </summary>
    private int[,,] cubo = new int[6, 3, 3];
    private void Start()
    {
        for (int i = 0; i < 6; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                for (int z = 0; z < 3; z++)
                {
                    cubo[i, j, z] = i;
                }
            }
        }

        //girando eixo Z(indo pra tras)
        moverFaceColunaParaCima(0);
        moverFaceColunaParaCima(1);
        moverFaceColunaParaCima(2);
    }

    void moverFaceLinhaParaDireita(int i)
    {
        int j1 = cubo[1, i, 0];
        int j2 = cubo[1, i, 1];
        int j3 = cubo[1, i, 2];

        cubo[1, i, 0] = cubo[4, i, 0];
        cubo[1, i, 1] = cubo[4, i, 1];
        cubo[1, i, 2] = cubo[4, i, 2];

        cubo[2, i, 0] = cubo[5, i, 0];
        cubo[2, i, 1] = cubo[5, i, 1];
        cubo[2, i, 2] = cubo[5, i, 2];

        cubo[5, i, 0] = cubo[0, i, 0];
        cubo[5, i, 1] = cubo[0, i, 1];
        cubo[5, i, 2] = cubo[0, i, 2];

        cubo[0, i, 0] = j1;
        cubo[0, i, 1] = j2;
        cubo[0, i, 2] = j3;
    }

    /// <summary>
    /// Cycles column j through faces 0→5→3→1→0. For example, right after seeding, face 1's column j
    /// becomes 3s and face 0's column becomes 1s. Face 1 is buffered in i1–i3 because it is
    /// overwritten first.
    /// </summary>
    void moverFaceColunaParaCima(int j)
    {
        int i1 = cubo[1, 0, j];
        int i2 = cubo[1, 1, j];
        int i3 = cubo[1, 2, j];

        cubo[1, 0, j] = cubo[3, 0, j];
        cubo[1, 1, j] = cubo[3, 1, j];
        cubo[1, 2, j] = cubo[3, 2, j];

        cubo[3, 0, j] = cubo[5, 0, j];
        cubo[3, 1, j] = cubo[5, 1, j];
        cubo[3, 2, j] = cubo[5, 2, j];

        cubo[5, 0, j] = cubo[0, 0, j];
        cubo[5, 1, j] = cubo[0, 1, j];
        cubo[5, 2, j] = cubo[0, 2, j];

        cubo[0, 0, j] = i1;
        cubo[0, 1, j] = i2;
        cubo[0, 2, j] = i3;
    }
}
