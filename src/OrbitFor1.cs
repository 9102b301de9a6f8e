using System.Collections;
using UnityEngine;

/// <summary>
/// Moves this object on a circle of fixed radius around centerObject, tilted by slope degrees, and
/// follows the center while it moves.
/// </summary>
public class OrbitFor1 : MonoBehaviour
{
    public float slope;                                                 //slope of trajectory 궤도면의 기울기
    public GameObject centerObject;                                     //rotating center 회전중심 돌아야 될 대상
    private Vector3 centerPosition;                                     //rotating center position 회전중심 대상 위치
    private Transform centerTransform;                                  //rotating center Transform 회전중심 대상 트렌스폼.
    public float radius;                                                //Length between center and pivot 중심과 최외곽 연장선과의 거리
    private Vector3 newPosition;                                        //new pivot position 새로운 움직인 피벗의 위치.
    private float cos_theta;                                            //Trigonometric functions for traffic angle 궤도면 기울기에 대한 삼각함수값 저장
    private float sin_theta;                                            //Trigonometric functions for traffic angle 궤도면 기울기에 대한 삼각함수값 저장
    private float cos_pi;                                               //Trigonometric functions for traffic angle 각도변화값에 대한 삼각함수값 저장
    private float sin_pi;                                               //Trigonometric functions for traffic angle 각도변화값에 대한 삼각함수값 저장
    public float pi;                                                    //degree of rotation 회전정도를 나타내는 ㅠ의 값
    private float theta;                                                //slope of trajectory 궤도 기울기
    public float period;
    public float time;

    void Start()
    {
        centerTransform = centerObject.transform;                                                                  //회전시킬 대상 위치 변수에 대입.
        centerPosition = centerObject.transform.position;                                                          //회전시킬 대상 위치 변수에 대입
        // The radius is taken once from the starting distance, so the distance set in the scene is
        // the orbit size.
        radius = (centerPosition - transform.position).magnitude;                         //회전시킬 대상과 피벗(움직이는 대상)과의 위치 차이값(거리)를 변수에 대입
        cos_theta = Mathf.Cos(slope * 3.141592f / 180);                                                            //궤도면의 기울기에 대한 삼각함수 코사인 연산 후 결과 반환
        sin_theta = Mathf.Sin(slope * 3.141592f / 180);                                                            //궤도면의 기울기에 대한 삼각함수 사인연산 후 결과 반환
        time = 1;
        // Divides on every Start, so the inspector value must be ten times the period you want; a
        // zero period gives an infinite step.
        period /= 10;
    }

    public IEnumerator Orbit(string planet, string orbitType)
    {
        if (planet == "moon")
        {
            if (orbitType == "infinitely")
            {
                while (true)
                {
                    // The step per frame is 0.12 / period * time. For example, a period of 6 after
                    // the divide gives 0.02 rad per frame, which makes it frame-rate dependent.
                    pi += 0.02f / (period / 6f) * time;                                                 //각도(사이각)계산
                    cos_pi = Mathf.Cos(pi);                                                           //각도(사이각)의 코사인 값 계산
                    sin_pi = Mathf.Sin(pi);                                                           //각도(사이각)의 사인 값 계산
                    centerPosition = centerTransform.position;                                                                         //회전대상의 좌표 값을 변수에 저장
                    // At pi = 0 the body lies at radius·(cosθ, sinθ, 0) from the center, the tilt
                    // raising x into y, and z carries the sine part of the circle.
                    newPosition.Set(centerPosition.x + (radius * cos_pi * cos_theta),
                            centerPosition.y + (radius * cos_pi * sin_theta),
                            centerPosition.z + (radius * sin_pi));                                      //회전대상의 좌표 + 대상과의 거리 * 삼각함수 연산 결과
                    transform.position = newPosition;                                                          //연산 결과를 삽입 회전효과를 발생
                    drawLine.instance.sunToEarthToMoonUpdate();
                    yield return 0;
                }
            }
            // This is an if and not an else-if, so after the "infinitely" loop above (which never
            // exits) no branch follows; "month" and "year" stop when pi reaches the limit and keep
            // pi for the next call.
            if (orbitType == "month")
            {
                while (true)
                {
                    // The moon's month run stops once pi reaches this angle, and since pi is kept,
                    // a second call with the same limit does not move it.
                    if (pi < 6.7910047f)
                    {
                        pi += 0.02f / (period / 6f) * time;                                             //각도(사이각)계산
                        cos_pi = Mathf.Cos(pi);                                                       //각도(사이각)의 코사인 값 계산
                        sin_pi = Mathf.Sin(pi);                                                       //각도(사이각)의 사인 값 계산
                        centerPosition = centerTransform.position;                                                                     //회전대상의 좌표 값을 변수에 저장
                        newPosition.Set(centerPosition.x + (radius * cos_pi * cos_theta),
                                centerPosition.y + (radius * cos_pi * sin_theta),
                                centerPosition.z + (radius * sin_pi));                                  //회전대상의 좌표 + 대상과의 거리 * 삼각함수 연산 결과
                        transform.position = newPosition;                                                      //연산 결과를 삽입 회전효과를 발생
                        drawLine.instance.sunToEarthToMoonUpdate();
                    }
                    else
                        break;
                    yield return 0;
                }

            }
            else if (orbitType == "year")
            {
                while (true)
                {
                    // A larger limit than the month run, so the moon makes many more turns in the
                    // year run.
                    if (pi < 84.00596f)
                    {
                        pi += 0.02f / (period / 6f) * time;                                         //각도(사이각)계산
                        cos_pi = Mathf.Cos(pi);                                                   //각도(사이각)의 코사인 값 계산
                        sin_pi = Mathf.Sin(pi);                                                   //각도(사이각)의 사인 값 계산
                        centerPosition = centerTransform.position;                                                                 //회전대상의 좌표 값을 변수에 저장
                        newPosition.Set(centerPosition.x + (radius * cos_pi * cos_theta),
                                centerPosition.y + (radius * cos_pi * sin_theta),
                                centerPosition.z + (radius * sin_pi));                              //회전대상의 좌표 + 대상과의 거리 * 삼각함수 연산 결과
                        transform.position = newPosition;                                                  //연산 결과를 삽입 회전효과를 발생
                        drawLine.instance.sunToEarthToMoonUpdate();
                    }
                    else
                        break;
                    yield return 0;
                }
            }
        }

        else if (planet == "earth")
        {
            if (orbitType == "infinitely")
            {
                while (true)
                {
                    pi += 0.02f / (period / 6f) * time;                                                  //사이각계산
                    cos_pi = Mathf.Cos(pi);                                                            //각도(사이각)의 코사인 값 계산
                    sin_pi = Mathf.Sin(pi);                                                            //각도(사이각)의 사인 값 계산
                    centerPosition = centerTransform.position;                                                                          //회전대상의 좌표 값을 변수에 저장
                    newPosition.Set(centerPosition.x + (radius * cos_pi * cos_theta),
                            centerPosition.y + (radius * cos_pi * sin_theta),
                            centerPosition.z + (radius * sin_pi));                                      //회전대상의 좌표 + 대상과의 거리 * 삼각함수 연산 결과
                    transform.position = newPosition;                                                           //연산 결과를 삽입 회전효과를 발생
                    drawLine.instance.sunToEarthToMoonUpdate();
                    yield return 0;
                }
            }
            if (orbitType == "month")
            {
                while (true)
                {
                    // The earth's month run stops after a small arc, while its year run below goes
                    // until just past one full turn, 2π.
                    if (pi < 0.5078191f)
                    {
                        pi += 0.02f / (period / 6f) * time;                                           //각도(사이각)계산
                        cos_pi = Mathf.Cos(pi);                                                     //각도(사이각)의 코사인 값 계산
                        sin_pi = Mathf.Sin(pi);                                                     //각도(사이각)의 사인 값 계산
                        centerPosition = centerTransform.position;                                                                   //회전대상의 좌표 값을 변수에 저장
                        newPosition.Set(centerPosition.x + (radius * cos_pi * cos_theta),
                                centerPosition.y + (radius * cos_pi * sin_theta),
                                centerPosition.z + (radius * sin_pi));                              //회전대상의 좌표 + 대상과의 거리 * 삼각함수 연산 결과
                        transform.position = newPosition;                                                  //연산 결과를 삽입 회전효과를 발생
                        drawLine.instance.sunToEarthToMoonUpdate();
                    }
                    else
                        break;
                    yield return 0;
                }
            }
            else if (orbitType == "year")
            {
                while (true)
                {
                    if (pi <= 2 * Mathf.PI)
                    {
                        pi += 0.02f / (period / 6f) * time;                                           //각도(사이각)계산
                        cos_pi = Mathf.Cos(pi);                                                     //각도(사이각)의 코사인 값 계산
                        sin_pi = Mathf.Sin(pi);                                                     //각도(사이각)의 사인 값 계산
                        centerPosition = centerTransform.position;                                                                   //회전대상의 좌표 값을 변수에 저장
                        newPosition.Set(centerPosition.x + (radius * cos_pi * cos_theta),
                                centerPosition.y + (radius * cos_pi * sin_theta),
                                centerPosition.z + (radius * sin_pi));                              //회전대상의 좌표 + 대상과의 거리 * 삼각함수 연산 결과
                        transform.position = newPosition;                                                  //연산 결과를 삽입 회전효과를 발생
                        drawLine.instance.sunToEarthToMoonUpdate();
                    }
                    else
                        break;
                    yield return 0;
                }
            }
        }
        yield return 0;
    }
}
